/*
 * Lists batting and pitching statistics. Each member carries a PlayerStatTypeInfo attribute naming
 * its position group ("Batter" or "Pitcher"), a field name and a localization key. Batter members
 * come first, then pitcher members. Where both groups track the same figure, the enum names differ
 * by a B_ or P_ prefix while the field name may repeat, so a field name alone does not identify a
 * member. Members take implicit int values in declaration order, so inserting one shifts every
 * later value.
 */
using System.Runtime.CompilerServices;

namespace HRBall.DataModel
{
	public enum PlayerStatType
	{
		//타자 지표

		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "ba", localization = "common_record_batter_avg")]
		BA, //타율
		/// <summary>
		/// B_G and P_G both use field "g" and differ only in positionGroupString.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "g", localization = "common_record_batter_game")]
		B_G, //시합수
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "pa", localization = "common_record_batter_pa")]
		PA, //타석
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "ab", localization = "common_record_batter_ab")]
		AB, //타수
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "h2", localization = "common_record_batter_2b")]
		H2, //2루타
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "h3", localization = "common_record_batter_3b")]
		H3, //3루타
        [PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "hr", localization = "common_record_batter_hr")]
		HR, //홈런
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "rbi", localization = "common_record_batter_rbi")]
		RBI, //타점
		/// <summary>
		/// B_SO uses field "so", while the pitcher strikeout member SO uses field "k".
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "so", localization = "common_record_batter_so")]
		B_SO, //삼진
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "bb", localization = "common_record_batter_bb")]
		BB, //볼넷
		/// <summary>
		/// B_HBP uses field "hbp", while P_HBP uses "hb", so these two do not share a field name.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "hbp", localization = "common_record_batter_hbp")]
		B_HBP, //사구
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "sh", localization = "common_record_batter_sh")]
		SH, //희타
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "sb", localization = "common_record_batter_sb")]
		SB, //도루
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "obp", localization = "common_record_batter_obp")]
		OBP, //출루율
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "slg", localization = "common_record_batter_slg")]
		SLG, //장타율
		/// <summary>
		/// RISP reads field "basp", whose name does not match the member.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "basp", localization = "common_record_batter_risp")]
		RISP, //찬스에타율
		/// <summary>
		/// DP maps to field "gdp".
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "gdp", localization = "common_record_batter_dp")]
		DP, //병살타
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "e", localization = "common_record_batter_e")]
		E, //실책
		/// <summary>
		/// H and P_H share field "h". HR/P_HR, BB/P_BB and R/P_R likewise share "hr", "bb" and "r"
		/// across the two groups.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "h", localization = "common_record_batter_h")]
		H, //안타
		[PlayerStatTypeInfo(positionGroupString = "Batter", fieldName = "r", localization = "common_record_batter_r")]
		R, //득점

		//투수 지표

		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "era", localization = "common_record_pitcher_era")]
		ERA, //평균자책점
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "g", localization = "common_record_pitcher_game")]
		P_G, //게임수
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "w", localization = "common_record_pitcher_w")]
		W, //승
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "l", localization = "common_record_pitcher_l")]
		L, //패
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "hld", localization = "common_record_pitcher_hold")]
		HLD, //홀드
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "sv", localization = "common_record_pitcher_sv")]
		SV, //세이브
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "cg", localization = "common_record_pitcher_cg")]
		CG, //완투
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "sho", localization = "common_record_pitcher_sho")]
		SHO, //완봉
		/// <summary>
		/// NBBW maps to field "wwowh" and localization key common_record_pitcher_mu.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "wwowh", localization = "common_record_pitcher_mu")]
		NBBW, //무사구승
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "ip", localization = "common_record_pitcher_ip")]
		IP, //이닝
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "h", localization = "common_record_pitcher_h")]
		P_H, //피안타
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "hr", localization = "common_record_pitcher_hr")]
		P_HR, //피홈런
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "bb", localization = "common_record_pitcher_bb")]
		P_BB, //볼넷
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "hb", localization = "common_record_pitcher_hbp")]
		P_HBP, //사구
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "wp", localization = "common_record_pitcher_wp")]
		WP, //폭투
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "r", localization = "common_record_pitcher_r")]
		P_R, //실점
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "er", localization = "common_record_pitcher_er")]
		ER, //자책점
		/// <summary>
		/// WR uses localization key common_record_pitcher_wlp.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "wr", localization = "common_record_pitcher_wlp")]
		WR, //승률
		/// <summary>
		/// HLDP uses field "hldp" with localization key common_record_pitcher_hp.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "hldp", localization = "common_record_pitcher_hp")]
		HLDP, //홀드포인트
		/// <summary>
		/// SO is the pitcher strikeout and takes the last int value; the batter strikeout is B_SO.
		/// </summary>
		[PlayerStatTypeInfo(positionGroupString = "Pitcher", fieldName = "k", localization = "common_record_pitcher_so")]
		SO, //삼진
	}
}
