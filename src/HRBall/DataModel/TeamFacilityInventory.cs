/*
 * Stores parts stock for ten facility types, one TeamFacilityParts each. GetParts picks the entry
 * matching a TeamFacilityType, and callers then read counts through
 * TeamFacilityParts.GetPartsCount.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityInventory
    {
        /// <summary>
        /// There is one field for each type that GetParts names, so adding a facility type needs
        /// both a field here and a case in GetParts.
        /// </summary>
        [JsonProperty("ctp")]
        public TeamFacilityParts contactTeamFacilityParts;
        [JsonProperty("pwp")]
        public TeamFacilityParts powerTeamFacilityParts;
        [JsonProperty("eyp")]
        public TeamFacilityParts eyeTeamFacilityParts;
        [JsonProperty("rnp")]
        public TeamFacilityParts runningTeamFacilityParts;
        [JsonProperty("fdp")]
        public TeamFacilityParts fieldingTeamFacilityParts;
        [JsonProperty("mvp")]
        public TeamFacilityParts movementTeamFacilityParts;
        [JsonProperty("osp")]
        public TeamFacilityParts offspeedTeamFacilityParts;
        [JsonProperty("crp")]
        public TeamFacilityParts controlTeamFacilityParts;
        [JsonProperty("stp")]
        public TeamFacilityParts staminaTeamFacilityParts;
        [JsonProperty("mtp")]
        public TeamFacilityParts mentalTeamFacilityParts;

        /// <summary>
        /// Maps each facility type to its own field. Any other value, including a number outside
        /// the enum's named members, falls to default and returns null, so check the result before
        /// use. Example: GetParts(TeamFacilityType.EYE).GetPartsCount(TeamFacilityPartsType.A)
        /// reads eyeTeamFacilityParts.typeA.
        /// </summary>
        public TeamFacilityParts GetParts(TeamFacilityType type)
        {
            switch (type)
            {
                case TeamFacilityType.CONTACT:
                    return contactTeamFacilityParts;
                case TeamFacilityType.POWER:
                    return powerTeamFacilityParts;
                case TeamFacilityType.EYE:
                    return eyeTeamFacilityParts;
                case TeamFacilityType.RUNNING:
                    return runningTeamFacilityParts;
                case TeamFacilityType.FIELDING:
                    return fieldingTeamFacilityParts;
                case TeamFacilityType.MOVEMENT:
                    return movementTeamFacilityParts;
                case TeamFacilityType.OFFSPEED:
                    return offspeedTeamFacilityParts;
                case TeamFacilityType.CONTROL:
                    return controlTeamFacilityParts;
                case TeamFacilityType.STAMINA:
                    return staminaTeamFacilityParts;
                case TeamFacilityType.MENTAL:
                    return mentalTeamFacilityParts;
                default:
                    return null;
            }
        }
    }
}
