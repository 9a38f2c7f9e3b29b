/*
 * Holds the pitching side's tactic for one pitch, with the pitch type, aimed location and
 * velocity, serialized under short JSON keys. It counts as ended once a pitch-time decision is
 * set.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class DefensiveTacticResult : TacticResult
    {
        [JsonProperty("tac")]
        public DefensiveTactics tactic;

        [JsonProperty("dcs")]
        public PitchTimeDecision? decision;

        [JsonProperty("pty"), JsonEnum(Option = JsonEnumOptions.UseAlias)]
        public PitchType pitchType;

        [JsonProperty("loc")]
        public PitchLocation location;

        [JsonProperty("vel")]
        public int velocity;

        public DefensiveTacticResult()
        {
        }

        public override bool IsEnd
        {
            get { return decision != null; }
        }
    }
}
