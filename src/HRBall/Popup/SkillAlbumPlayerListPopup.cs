using System.Collections.Generic;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    /// <summary>
    /// The players that carry a combo skill: the first ownedCount entries are owned Players, the rest
    /// PlayerOrigins the user does not own.
    /// </summary>
    public class SkillAlbumPlayerListPopup : NGUIPopup
    {
        private List<object> players;
        private LineupSkill skill;
        private int ownedCount;

        public PopupState Open(List<object> players, LineupSkill skill, int ownedCount)
        {
            this.players = players;
            this.skill = skill;
            this.ownedCount = ownedCount;
            return ShowPopup();
        }
    }
}
