/*
 * Links one Item to a single league difficulty, plus a boolean event flag, each under a short JSON
 * key.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    public class SingleLeagueReward
    {
        [JsonProperty("dft")]
        public SingleLeagueDifficultyEnum difficulty;
        [JsonProperty("itm")]
        public Item item;
        [JsonProperty("evt")]
        public bool bEvent;
    }
}
