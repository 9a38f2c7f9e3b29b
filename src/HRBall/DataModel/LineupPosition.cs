/*
 * Names the lineup positions, each tagged Batter or Pitcher with a localization key and no image.
 * Values are implicit: C is 0 through BP at 9, then SP, RP and CL at 10 to 12. Unlike
 * IngamePosition, it has no P, PH or PR, and it splits pitchers into SP, RP and CL.
 */
namespace HRBall.DataModel
{
	public enum LineupPosition
	{
		[Batter]
		[LocalizationAttribute("common_position_batter_catcher", new object[0])]
		C,
		[LocalizationAttribute("common_position_batter_first", new object[0])]
		[Batter]
		B1,
		[LocalizationAttribute("common_position_batter_second", new object[0])]
		[Batter]
		B2,
		[Batter]
		[LocalizationAttribute("common_position_batter_third", new object[0])]
		B3,
		[LocalizationAttribute("common_position_batter_short", new object[0])]
		[Batter]
		SS,
		[Batter]
		[LocalizationAttribute("common_position_batter_left", new object[0])]
		LF,
		[Batter]
		[LocalizationAttribute("common_position_batter_center", new object[0])]
		CF,
		[LocalizationAttribute("common_position_batter_right", new object[0])]
		[Batter]
		RF,
		[LocalizationAttribute("common_position_batter_dh", new object[0])]
		[Batter]
		DH,
		/// <summary>
		/// BP uses the common_position_batter_pinchhitter key, the same key IngamePosition gives PH
		/// and PR.
		/// </summary>
		[LocalizationAttribute("common_position_batter_pinchhitter", new object[0])]
		[Batter]
		BP,
		[LocalizationAttribute("common_position_pitcher_starting", new object[0])]
		[Pitcher]
		SP,
		[Pitcher]
		[LocalizationAttribute("common_position_pitcher_reliever", new object[0])]
		RP,
		[LocalizationAttribute("common_position_pitcher_closing", new object[0])]
		[Pitcher]
		CL
	}
}
