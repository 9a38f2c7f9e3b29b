/*
 * Holds counts for five part types, A to E; GetPartsCount returns the count for a given
 * TeamFacilityPartsType.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityParts
    {
        [JsonProperty("tpa")]
        public int typeA;
        [JsonProperty("tpb")]
        public int typeB;
        [JsonProperty("tpc")]
        public int typeC;
        [JsonProperty("tpd")]
        public int typeD;
        [JsonProperty("tpe")]
        public int typeE;

        /// <summary>
        /// A type without a case falls to default and reads as zero, the same as owning none, so an
        /// unknown type never throws. Example: with typeC at 4,
        /// GetPartsCount(TeamFacilityPartsType.C) returns 4.
        /// </summary>
        public int GetPartsCount(TeamFacilityPartsType type)
        {
            switch (type)
            {
                case TeamFacilityPartsType.A:
                    return typeA;
                case TeamFacilityPartsType.B:
                    return typeB;
                case TeamFacilityPartsType.C:
                    return typeC;
                case TeamFacilityPartsType.D:
                    return typeD;
                case TeamFacilityPartsType.E:
                    return typeE;
                default:
                    return 0;
            }
        }
    }
}
