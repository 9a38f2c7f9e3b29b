/*
 * Fielding and pitching positions, each tagged Batter or Pitcher with a localization key. The
 * explicit values leave gaps: C through RF take values 2 to 9, and SP, RP and CL take 11 to 13.
 */
namespace HRBall.DataModel
{
    public enum Position
    {
        /// <summary>
        /// NULL is 0 and carries no group tag or localization key. Value 1 is unused.
        /// </summary>
        NULL,
        [Batter]
        [Localization("common_position_batter_catcher")]
        C = 2,	//포수
        [Batter]
        [Localization("common_position_batter_first")]
        B1,	//일루수
        [Batter]
        [Localization("common_position_batter_second")]
        B2,	//이루수
        [Batter]
        [Localization("common_position_batter_third")]
        B3,	//3루수
        [Batter]
        [Localization("common_position_batter_short")]
        SS,	//유격수
        [Batter]
        [Localization("common_position_batter_left")]
        LF,	//좌익수
        [Batter]
        [Localization("common_position_batter_center")]
        CF, //중견수
        [Batter]
        [Localization("common_position_batter_right")]
        RF, //우익수
        /// <summary>
        /// SP is pinned to 11, so value 10 is unused and the pitcher values stay fixed however the
        /// batter list changes.
        /// </summary>
        [Pitcher]
        [Localization("common_position_pitcher_starting")]
        SP = 11,	//선발투수
        [Pitcher]
        [Localization("common_position_pitcher_reliever")]
        RP,	//중계투수
        [Pitcher]
        [Localization("common_position_pitcher_closing")]
        CL,	//마무리투수
    }
}
