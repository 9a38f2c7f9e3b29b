/*
 * Pairs an order skill list with a combo skill list, the same two lists a Lineup holds; neither
 * field has a JsonProperty key.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class LineupCheckSkillResult
    {
        public List<LineupSkill> orderSkills;

        public List<LineupSkill> comboSkills;
    }
}
