/*
 * Holds the JSON-read game settings tables, each keyed by id, grade or an enum, and offers lookups
 * over them. Skill lookups index a skill type's effectAbility array by grade, the ability-grade
 * lookup scans bands in order, and the limit break lookup scales one table value by the break
 * count. A missing key throws KeyNotFoundException from the dictionary indexer.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class PropertyData
    {
        [JsonProperty("lbm")]
        public Dictionary<PlayerGrade, LimitBreakMaterialForm> limitbreakMaterialForm;

        [JsonProperty("msd")]
        public Dictionary<int, MainSkillTypeProperty> mainSkillPropertyData;

        [JsonProperty("ssd")]
        public Dictionary<int, SubSkillTypeProperty> subSkillPropertyData;

        // 콤보 스킬 설정
        [JsonProperty("csd")]
        public Dictionary<int, ComboSkillProperty> comboSkillPropertyData;

        // 오더 스킬 설정
        [JsonProperty("osd")]
        public Dictionary<int, OrderSkillProperty> orderSkillPropertyData;

        [JsonProperty("agr")]
        public List<AbilityGradeRange> abilityGradeRanges;

        [JsonProperty("msg")]
        public Dictionary<MainSkillGrade, int> mainSkillGradeExp;

        // 능력치 강화 정보 설정
        [JsonProperty("mse")]
        public Dictionary<PlayerGrade, MainSkillEnhanceInfoProperty> mainSkillEnhanceInfo;

        [JsonProperty("tcc")]
        public Dictionary<int, TrainingCenterUpgradeCostProperty> trainingCenterUpgradeCost;

        [JsonProperty("fbc")]
        public Dictionary<TeamFacilityLevel, TeamFacilityBuildCostProperty> facilityBuildCost;

        [JsonProperty("faa")]
        public Dictionary<TeamFacilityAddAbility, int> facilityAddAbility;

        [JsonProperty("fse")]
        public Dictionary<TeamFacilitySlot, TeamFacilityExtendConditionProperty> facilitySlotExtendCondition;

        // 경험치 테이블
        [JsonProperty("ple")]
        public Dictionary<int, int> playerLevelExp;

        // 포지션 부적합 패널티 정보
        // ReSharper disable once InconsistentNaming
        [JsonProperty("ppn")]
        public Dictionary<PositionGrade, double> positionPenaltyData;

        /// <summary>
        /// The main skill grade's enum value is the array index as it stands, with no offset. An
        /// index past the end gives 0.
        /// </summary>
        public int GetSkillAbility(MainSkill mainskill)
        {
            int idx = (int) mainskill.grade;
            int[] array = mainSkillPropertyData[mainskill.id].effectAbility;
            return idx >= array.Length ? 0 : array[idx];
        }

        /// <summary>
        /// Sub skill grades start at 1, so grade 2 reads index 1; with effectAbility [5, 10, 15],
        /// grade 2 gives 10 and grade 4 gives 0.
        /// </summary>
        public int GetSkillAbility(SubSkill subSkill)
        {
            int idx = subSkill.grade - 1;
            int[] array = subSkillPropertyData[subSkill.id].effectAbility;
            return idx >= array.Length ? 0 : array[idx];
        }

        /// <summary>
        /// Multiplies the sub skill's per-grade value by the number of ability types it affects;
        /// for example, 10 with three affected types gives 30.
        /// </summary>
        public int GetSubSkillPP(SubSkill subSkill)
        {
            int idx = subSkill.grade - 1;
            int[] array = subSkillPropertyData[subSkill.id].effectAbility;
            int abilityValue = idx >= array.Length ? 0 : array[idx];

            int val = abilityValue*subSkillPropertyData[subSkill.id].effectedPlayerAbilityTypes.Count;
            return val;
        }

        /// <summary>
        /// Returns the first band, in list order, whose bounds contain the ability. Both bounds are
        /// inclusive, and a null bound is open. With bands S (min 90) and A (80 to 89), an ability
        /// of 85 skips S and returns "A". When no band matches, string.Empty is returned.
        /// </summary>
        public string GetAbilityGrade(int ability)
        {
            for (int i = 0, c = abilityGradeRanges.Count; i < c; i++) {
                AbilityGradeRange range = abilityGradeRanges[i];
                if (range.min != null && ability < (int) range.min) continue;
                if (range.max != null && ability > (int) range.max) continue;
                return range.grade;
            }
            return string.Empty;
        }

        /// <summary>
        /// The multiplication happens before the integer division. With material 10 and 3 breaks
        /// the result is 10 + 30/2 = 25; with material 5 and 1 break it is 5 + 5/2 = 7.
        /// </summary>
        public int GetLimitBreakPoint(PlayerGrade grade, int limitBreakCount)
        {
            int material = limitbreakMaterialForm[grade].materialPoint;
            return material + material*limitBreakCount/2;
        }
    }
}
