/*
 * Serialized snapshot of an interrupted plate appearance under short JSON keys: the triggering
 * event, the pitch chosen for each ball count, two hit-related deltas and two difficulty levels.
 */
using System.Collections.Generic;
using Valvador.LitJson;

namespace HRBall.DataModel {
    [JsonAutoDetect(Property = false)] public class PaInterruption {
        [JsonProperty("evt")] public PaInterruptionEvent evt;
        [JsonProperty("pit")] public Dictionary<BallCount, Pitch> pitches;
        [JsonProperty("hit")] public double deltaHit;
        [JsonProperty("iso")] public double deltaIso;
        [JsonProperty("sbd")] public int sbDifficulty;
        [JsonProperty("pcd")] public int pitchDifficulty;
    }
    
}
