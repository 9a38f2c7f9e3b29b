/*
 * One pitch as serialized: its type under an alias, eye value, location zone, velocity and
 * hit-by-pitch flag.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
    
    public class Pitch {
        [JsonProperty("p"), JsonEnum(Option = JsonEnumOptions.UseAlias)] public PitchType pitchType;
        [JsonProperty("e")] public int eye;
        [JsonProperty("l")] public PitchLocation location;
        [JsonProperty("v")] public int velocity;
        [JsonProperty("hbp")] public bool hbp;
        /// <summary>
        /// Excluded from JSON, so it never comes from serialized data.
        /// </summary>
        [JsonIgnore] public UnityEngine.Vector3? locationPos;
    }
    
}
