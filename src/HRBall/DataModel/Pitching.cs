/*
 * Pitching record for one plate appearance: pitcher id, pitch, ball and strike counts, and a
 * wild-pitch flag.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
    
    public class Pitching {
        [JsonProperty("pid")] public long playerId;  // 対象のPlayer.playerId
        [JsonProperty("p")] public int pitches;
        [JsonProperty("b")] public int balls;
        [JsonProperty("s")] public int strikes;
        [JsonProperty("wp")] public bool wildPitch;
    }
    
}
