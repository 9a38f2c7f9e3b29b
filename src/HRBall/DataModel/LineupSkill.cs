/*
 * Holds one lineup skill as read from JSON: the players it affects, the ability types it raises
 * and by how much, whether it applies, and the team power it adds. The static helpers sum added
 * team power over applied skills and pick out the skills that name a given player. Both helpers
 * treat a null list as empty.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class LineupSkill
    {
        [JsonProperty("scd")]
        public int skillCode;

        [JsonProperty("eps")]
        public List<long> effectedPlayerIds;

        [JsonProperty("cdt")]
        public int condition;

        [JsonProperty("tgt")]
        public LineupSkillTarget lineupSkillTarget;

        [JsonProperty("eat")]
        public List<PlayerAbilityType> effectAbilityTypes;

        [JsonProperty("eab")]
        public int effectAbility;

        [JsonProperty("epc")]
        public int effectedPlayerCount;

        [JsonProperty("apl")]
        public bool apply;

        [JsonProperty("hlp")]
        public int hasPlayerInLineup;

        [JsonProperty("atp")]
        public int addedTeamPower;

        /// <summary>
        /// Only skills with apply set contribute, and a null list gives 0; for example, applied
        /// skills adding 30 and 20 plus an unapplied one adding 50 give 50.
        /// </summary>
        public static int SumAddedTeamPower(List<LineupSkill> lineupSkills)
        {
            int num = 0;
            if (lineupSkills != null)
            {
                foreach (LineupSkill lineupSkill in lineupSkills)
                {
                    if (lineupSkill.apply)
                    {
                        num += lineupSkill.addedTeamPower;
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Matches on effectedPlayerIds whether or not apply is set. A null list yields a new empty
        /// list, never null.
        /// </summary>
        public static List<LineupSkill> FindPlayersLineupSkill(List<LineupSkill> lineupSkills, long playerId)
        {
            if (lineupSkills != null)
            {
                return lineupSkills.FindAll((LineupSkill lineupSkill) => lineupSkill.effectedPlayerIds.Contains(playerId));
            }
            return new List<LineupSkill>();
        }
    }
}
