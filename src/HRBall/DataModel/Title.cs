/*
 * One title from JSON: its id, level, header, title text, description, acquisition time and a new
 * flag.
 */
using System;
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class Title
    {
        [JsonProperty("titId")]
        public long titleId;
        [JsonProperty("lv")]
        public int level;
        [JsonProperty("hdr")]
        public string header;
        [JsonProperty("tit")]
        public string title;
        [JsonProperty("titdsc")]
        public string titleDescription;
        [JsonProperty("adt")]
        public DateTime acquiredDtm;
        [JsonProperty("new")]
        public bool newTitle;
    }
}
