/*
 * Names the ten trainable growth kinds. Each member points through its PlayerAbilityType attribute
 * to the same-named ability and is tagged Batter or Pitcher like that ability. The members are in
 * the same order, so the implicit values 0 to 9 match between the two enums. The localization keys
 * are separate from the ability keys, under the common_abilityType_ prefix.
 */
namespace HRBall.DataModel
{
    public enum PlayerGrowthType
    {
        /// <summary>
        /// Some key suffixes differ from the member names: CONTACT uses hit, EYE uses battingEye
        /// and CONTROL uses command.
        /// </summary>
        [PlayerAbilityType(PlayerAbilityType.CONTACT)]
        [Batter]
        [Localization("common_abilityType_batter_hit")]
        CONTACT,    //컨택트
        [Batter]
        [Localization("common_abilityType_batter_power")]
        [PlayerAbilityType(PlayerAbilityType.POWER)]
        POWER,  //파워        
        [Batter]
        [Localization("common_abilityType_batter_battingEye")]
        [PlayerAbilityType(PlayerAbilityType.EYE)]
        EYE,    //선구안
        [Batter]
        [Localization("common_abilityType_batter_running")]
        [PlayerAbilityType(PlayerAbilityType.RUNNING)]
        RUNNING,//스피드
        [Batter]
        [Localization("common_abilityType_batter_fielding")]
        [PlayerAbilityType(PlayerAbilityType.FIELDING)]
        FIELDING,   //필딩
        /// <summary>
        /// Pitcher growth starts here at value 5, the same value as PlayerAbilityType.CONTROL.
        /// </summary>
        [Pitcher]
        [Localization("common_abilityType_pitcher_command")]
        [PlayerAbilityType(PlayerAbilityType.CONTROL)]
        CONTROL,    //제구력
        [Pitcher]
        [Localization("common_abilityType_pitcher_movement")]
        [PlayerAbilityType(PlayerAbilityType.MOVEMENT)]
        MOVEMENT,   //볼가음
        [Pitcher]
        [Localization("common_abilityType_pitcher_offspeed")]
        [PlayerAbilityType(PlayerAbilityType.OFFSPEED)]
        OFFSPEED,   //변화구
        [Pitcher]
        [Localization("common_abilityType_pitcher_mental")]
        [PlayerAbilityType(PlayerAbilityType.MENTAL)]
        MENTAL,     //멘탈
        [Pitcher]
        [Localization("common_abilityType_pitcher_stamina")]
        [PlayerAbilityType(PlayerAbilityType.STAMINA)]
        STAMINA     //스태미너
    }
}
