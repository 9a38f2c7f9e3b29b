/*
 * Defines a simulation table keyed by offensive-tactics rubric codes. Its static array lists all
 * twelve codes, in four groups of three: power, push, pull and contact. One property per group
 * hands that group's three codes to the inherited Subtable.
 */
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Simulation
{
    public class OffensiveTaticsRubricSimulationTable : SimulationTable<OffensiveTaticsRubric>
    {
        /// <summary>
        /// Within each group the codes run from tier 1 to tier 3, so the array order matches the
        /// order in which the group getters pass their codes.
        /// </summary>
        public readonly static OffensiveTaticsRubric[] codes = {
            OffensiveTaticsRubric.POWER_1, OffensiveTaticsRubric.POWER_2, OffensiveTaticsRubric.POWER_3,
            OffensiveTaticsRubric.PUSH_1, OffensiveTaticsRubric.PUSH_2, OffensiveTaticsRubric.PUSH_3,
            OffensiveTaticsRubric.PULL_1, OffensiveTaticsRubric.PULL_2, OffensiveTaticsRubric.PULL_3,
            OffensiveTaticsRubric.CONTACT_1, OffensiveTaticsRubric.CONTACT_2, OffensiveTaticsRubric.CONTACT_3
        };

        /// <summary>
        /// Each group getter calls Subtable again on every read. A caller that uses one group's
        /// result several times should keep it in a local.
        /// </summary>
        public SimulationTable<OffensiveTaticsRubric> powerTable {
            get {
                return Subtable(OffensiveTaticsRubric.POWER_1, OffensiveTaticsRubric.POWER_2, OffensiveTaticsRubric.POWER_3);
            }
        }
        public SimulationTable<OffensiveTaticsRubric> pushTable {
            get {
                return Subtable(OffensiveTaticsRubric.PUSH_1, OffensiveTaticsRubric.PUSH_2, OffensiveTaticsRubric.PUSH_3);
            }
        }
        public SimulationTable<OffensiveTaticsRubric> pullTable {
            get {
                return Subtable(OffensiveTaticsRubric.PULL_1, OffensiveTaticsRubric.PULL_2, OffensiveTaticsRubric.PULL_3);
            }
        }
        public SimulationTable<OffensiveTaticsRubric> contactTable {
            get {
                return Subtable(OffensiveTaticsRubric.CONTACT_1, OffensiveTaticsRubric.CONTACT_2, OffensiveTaticsRubric.CONTACT_3);
            }
        }
    }
}
