/*
 * Names the ten player abilities. Each member is tagged Batter or Pitcher and has display text and
 * a localization key. Batter abilities take values 0 to 4 and pitcher abilities 5 to 9.
 */
using System.Runtime.CompilerServices;

namespace HRBall.DataModel
{
	public enum PlayerAbilityType
	{
		[Batter]
		[Text("Contact")]
		[Localization("common_ability_batter_contact")]
		CONTACT,    //컨택트
		[Batter]
		[Text("Power")]
		[Localization("common_ability_batter_power")]
		POWER,  //파워
		[Batter]
		[Text("Eye")]
		[Localization("common_ability_batter_eye")]
		EYE,    //선구안
		[Batter]
		[Text("Running")]
		[Localization("common_ability_batter_running")]
		RUNNING,//스피드
		[Batter]
		[Text("Fielding")]
		[Localization("common_ability_batter_fielding")]
		FIELDING,   //필딩
		/// <summary>
		/// CONTROL, at value 5, is the first pitcher ability. PlayerGrowthType repeats this order
		/// member for member.
		/// </summary>
		[Pitcher]
		[Text("Control")]
		[Localization("common_ability_pitcher_control")]
		CONTROL,    //제구력
		[Pitcher]
		[Text("Movement")]
		[Localization("common_ability_pitcher_movement")]
		MOVEMENT,   //볼가음
		[Pitcher]
		[Text("Offspeed")]
		[Localization("common_ability_pitcher_offSpeed")]
		OFFSPEED,   //변화구
		[Pitcher]
		[Text("Mental")]
		[Localization("common_ability_pitcher_mental")]
		MENTAL,     //멘탈
		[Pitcher]
		[Text("Stamina")]
		[Localization("common_ability_pitcher_stamina")]
		STAMINA     //스태미너
	}
}
