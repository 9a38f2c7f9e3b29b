/*
 * Names the in-game positions, each tagged Pitcher or Batter with a localization key, and most
 * with an image. Values are implicit, so P is 0, C is 1 and PR is 11.
 */
namespace HRBall.DataModel
{
	public enum IngamePosition
	{
		/// <summary>
		/// P is the only member marked Pitcher. LineupPosition has no P, so its C is 0 rather than
		/// 1, and the two enums cannot be converted by number.
		/// </summary>
		[LocalizationAttribute("common_position_pitcher", new object[0], Image = "position_pitcher")]
		[Pitcher]
		P,
		[Batter]
		[LocalizationAttribute("common_position_batter_catcher", new object[0], Image = "position_batter_catcher")]
		C,
		[Batter]
		[LocalizationAttribute("common_position_batter_first", new object[0], Image = "position_batter_first")]
		B1,
		[Batter]
		[LocalizationAttribute("common_position_batter_second", new object[0], Image = "position_batter_second")]
		B2,
		[LocalizationAttribute("common_position_batter_third", new object[0], Image = "position_batter_third")]
		[Batter]
		B3,
		[LocalizationAttribute("common_position_batter_short", new object[0], Image = "position_batter_short")]
		[Batter]
		SS,
		[Batter]
		[LocalizationAttribute("common_position_batter_left", new object[0], Image = "position_batter_left")]
		LF,
		[LocalizationAttribute("common_position_batter_center", new object[0], Image = "position_batter_center")]
		[Batter]
		CF,
		[Batter]
		[LocalizationAttribute("common_position_batter_right", new object[0], Image = "position_batter_right")]
		RF,
		/// <summary>
		/// DH, PH and PR have no Image, and PH and PR share one localization key.
		/// </summary>
		[Batter]
		[LocalizationAttribute("common_position_batter_dh", new object[0])]
		DH,
		[Batter]
		[LocalizationAttribute("common_position_batter_pinchhitter", new object[0])]
		PH,
		[LocalizationAttribute("common_position_batter_pinchhitter", new object[0])]
		[Batter]
		PR
	}
}
