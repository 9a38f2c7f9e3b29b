/*
 * Lists the pitch kinds and, separately, six directions for a pitch. Each PitchType member carries
 * a short JSON alias from Valvador.LitJson and a localization key for its label. Members are
 * numbered implicitly from FASTBALL as 0 to H_SCREWBALL as 22, so inserting one mid-list shifts
 * the value of every later member.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
	public enum PitchType
	{
		/// <summary>
		/// Every alias differs from every other, for example FA, HSL and VFT, so any alias maps
		/// back to exactly one member.
		/// </summary>
		[JsonEnumAlias("FA")]
		[Localization("pitcher_ballStyle_straight")]
		FASTBALL,		//포심
		[JsonEnumAlias("CU")]
		[Localization("pitcher_ballStyle_curve")]
		CURVEBALL,		//커브
		[JsonEnumAlias("SL")]
		[Localization("pitcher_ballStyle_slider")]
		SLIDER,			//슬라이더
		[JsonEnumAlias("CH")]
		[Localization("pitcher_ballStyle_changeup")]
		CHANGEUP,		//체인지업
		[JsonEnumAlias("FO")]
		[Localization("pitcher_ballStyle_fork")]
		FORKBALL,		//포크
		[JsonEnumAlias("FC")]
		[Localization("pitcher_ballStyle_cutter")]
		CUTTER,			//커터
		[JsonEnumAlias("SI")]
		[Localization("pitcher_ballStyle_sinker")]
		SINKER,			//싱커
		[JsonEnumAlias("SH")]
		[Localization("pitcher_ballStyle_shoot")]
		SHUUTO,			//슈토
		[JsonEnumAlias("FT")]
		[Localization("pitcher_ballStyle_twoSeam")]
		TWO_SEAMER,		//투심
		[JsonEnumAlias("HSL")]
		[Localization("pitcher_ballStyle_HSlider")]
		H_SLIDER,		//하드슬라이더
		[JsonEnumAlias("HSH")]
		[Localization("pitcher_ballStyle_HShoot")]
		H_SHUUTO,		//하드슈토
		[JsonEnumAlias("SCU")]
		[Localization("pitcher_ballStyle_slowCurve")]
		SLOW_CURVE,		//슬로우커브
		[JsonEnumAlias("DCU")]
		[Localization("pitcher_ballStyle_DCurve")]
		D_CURVE,		//드롭커브
		[JsonEnumAlias("KCU")]
		[Localization("pitcher_ballStyle_knuckleCurve")]
		KNUCKLE_CURVE,	//너클커브
		[JsonEnumAlias("HSI")]
		[Localization("pitcher_ballStyle_HSinker")]
		H_SINKER,		//하드싱커
		[JsonEnumAlias("CC")]
		[Localization("pitcher_ballStyle_circleChange")]
		CIRCLE_CHANGEUP,//서클체인지업
		[JsonEnumAlias("KN")]
		[Localization("pitcher_ballStyle_knuckle")]
		KNUCKLEBALL,	//너클
		[JsonEnumAlias("PA")]
		[Localization("pitcher_ballStyle_palm")]
		PALMBALL,		//팜볼
		[JsonEnumAlias("VSL")]
		[Localization("pitcher_ballStyle_VSlider")]
		V_SLIDER,		//버티컬슬라이더
		[JsonEnumAlias("FS")]
		[Localization("pitcher_ballStyle_sff")]
		SPLITTER,		//스플리터
		/// <summary>
		/// V_TWO_SEAMER has its own alias VFT but reuses the pitcher_ballStyle_twoSeam key, so it
		/// shares TWO_SEAMER's localization key.
		/// </summary>
		[JsonEnumAlias("VFT")]
		[Localization("pitcher_ballStyle_twoSeam")]
		V_TWO_SEAMER,	//버티컬투심
		[JsonEnumAlias("SC")]
		[Localization("pitcher_ballStyle_screw")]
		SCREWBALL,		//스크류볼
		[JsonEnumAlias("HSC")]
		[Localization("pitcher_ballStyle_HScrew")]
		H_SCREWBALL,		//하드스크류
	}

	/// <summary>
	/// Six directions listed clockwise from UP. RIGHT_DOWN and LEFT_DOWN are the only diagonals,
	/// and values run from 0 for UP to 5 for LEFT.
	/// </summary>
	public enum PitchTypeDirection
	{
		UP,
		RIGHT,
		RIGHT_DOWN,
		DOWN,
		LEFT_DOWN,
		LEFT
	}
}
