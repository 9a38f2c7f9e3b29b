/*
 * Result of the batting side's tactic for one pitch, serialized under short keys; it counts as
 * ended once a hit-time decision is set.
 */
using Valvador.LitJson;

namespace HRBall.DataModel
{
    [JsonAutoDetect(Property = false)]
    public class OffensiveTacticResult : TacticResult
    {
        [JsonProperty("tac")]
        public OffensiveTactics tactic;

        [JsonProperty("dcs")]
        public HitTimeDecision? decision;

        public OffensiveTacticResult()
        {
        }

        public override bool IsEndOfInterruption
        {
            get
            {
                // A steal always ends the interruption, a hit-and-run ends it unless the pitch was
                // a foul, and any other tactic follows the base rule.
                return base.IsEndOfInterruption || 
                (
                    tactic == OffensiveTactics.SB ||
                    (
                        tactic == OffensiveTactics.HNR &&
                        PitchResultUtils.IsFoul(pitchResult) == false
                    )
                );
            }
        }

        public override bool IsEnd
        {
            get { return decision != null; }
        }
    }
}
