/*
 * Plain data records that hold one album entry each, one type for main skills and one for sub
 * skills.
 */
using System.Collections.Generic;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public class MainSkillAlbum
    {
        public int mainSkillId;
        public PositionGroup positionGroup;
        public List<PlayerGrowthType> effectedPlayerAbilityTypes;
        /// <summary>
        /// SkillAlbumMainSkillPopup.Open writes one value label for each element.
        /// </summary>
        public int[] effectAbility;
    }

    public class SubSkillAlbum
    {
        public int subSkillId;
        public PositionGroup positionGroup;
        public int[] effectAbility;
    }
}
