/*
 * One report entry from JSON: a report type, a message string and its creation time.
 */
using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class TeamFacilityReport
    {
        [JsonProperty("typ")]
        public TeamFacilityReportType type;
        [JsonProperty("msg")]
        public string message;
        [JsonProperty("cdm")]
        public DateTime createDtm;
    }
}
