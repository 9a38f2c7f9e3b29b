/*
 * Names a player id, an integer slot and a stat type under short JSON keys.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
    public class SubSkillRewardParam {
		[JsonProperty("pid")]
		public long playerId;
		[JsonProperty("slt")]
		public int slot;
        [JsonProperty("stt")]
        public PlayerStatType statType;
    }
}
