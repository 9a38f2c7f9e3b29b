/*
 * Holds a tactic's pitch result, result code and optional fielder. IsEndOfInterruption is true
 * once resultCode is not NONE. IsEnd is always false here, though both properties are virtual.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class TacticResult
    {
        [JsonProperty("r")]
        public PitchResult pitchResult;

        [JsonProperty("c")]
        public PaResultCode resultCode;

        [JsonProperty("f")]
        public IngamePosition? fielder;

        public virtual bool IsEndOfInterruption => PaResultCode.NONE != resultCode;

        public virtual bool IsEnd => false;
    }
}
