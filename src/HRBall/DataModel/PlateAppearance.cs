/*
 * Bundles a plate appearance's starting state, tactics, result and pitcher decisions, exposes
 * shortcuts into them, and computes the base occupancy after the play from the running records.
 * RunnersUtils converts between per-base occupancy and the Runners flag set.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
    
    public class PlateAppearance {
        [JsonProperty("s")] public PaState state;
        [JsonProperty("t")] public PaTactics tactics;
        [JsonProperty("r")] public PaResult result;
        [JsonProperty("pdr")] public PitcherDecisionResult pitcherDecisionResult;
        public int Inning {
            get {
                return state.inning;
            }
        }
        public HomeAway Offense {
            get {
                return state.offense;
            }
        }
        public Runners Runners {
            get {
                return RunnersUtils.FromPaState(state);
            }
        }
        /// <summary>
        /// B and S need result to be set, but they tolerate a missing pitching record by returning
        /// 0.
        /// </summary>
        public int B {
            get {
                return result.pitching != null ? result.pitching.balls : 0;
            }
        }
        public int S {
            get {
                return result.pitching != null ? result.pitching.strikes : 0;
            }
        }
        /// <summary>
        /// Only a result with code NONE exposes its non-PA code; any real plate appearance result
        /// reports NonPaResultCode.NONE.
        /// </summary>
        public NonPaResultCode NonPaCode {
            get {
                return result.code == PaResultCode.NONE ? result.nonPa : NonPaResultCode.NONE;
            }
        }
        public PaResultCode Code {
            get {
                return result.code;
            }
        }
        public Runners NextRunners() {
            // 現在の状態で初期化
            var newRunners = new int[4];
            // Index 0 holds the batter-runner, and indices 1 to 3 hold the runners on first to
            // third.
            for (var i = 0; i < 4; ++i) {
                newRunners[i] = state.GetRunner((Runner)i);
            }

            // 走者について解決
            if (result != null && result.runnings != null) {
                // Walks from third base down so that a lead runner leaves his base before a
                // trailing runner can land on it; going upward, a runner moving from first to
                // second would overwrite the runner there before that one was moved.
                for (var i = 3; i >= 0; --i) {
                    var playerId = newRunners[i];
                    if (playerId == 0) continue;  // 誰もいない

                    var running = Running.FindRunning(result.runnings, playerId);
                    if (running == null) continue;

                    // アウトだったら消す
                    if (running.IsOut) {
                        newRunners[i] = 0;
                        continue;
                    }

                    // ランナーについて移動処理
                    var newBase = i + running.TotalAdvanceBase;
                    if (newBase != i) {
                        newRunners[i] = 0;
                        if (newBase < 4) {
                            newRunners[newBase] = playerId;
                        }
                    }
                }
            }

            // Only bases 1 to 3 are reported, so a batter-runner who did not advance leaves no
            // trace.
            return RunnersUtils.FromPaState(newRunners[1] != 0, newRunners[2] != 0, newRunners[3] != 0);
        }
    }
    
    public static class RunnersUtils {
        public static Runners FromPaState(PaState paState) {
            return FromPaState(paState.IsRunnerExists(Runner.B1), paState.IsRunnerExists(Runner.B2), paState.IsRunnerExists(Runner.B3));
        }
        public static Runners FromPaState(bool b1, bool b2, bool b3) {
            var runners = Runners.NONE;
            if (b1) runners |= Runners.B_1;
            if (b2) runners |= Runners.B_2;
            if (b3) runners |= Runners.B_3;
            return runners;
        }
        /// <summary>
        /// Any other runner value, such as the batter-runner, gives false.
        /// </summary>
        public static bool IsRunnerExists(this Runners runners, Runner runner) {
            switch (runner) {
                case Runner.B1: return (runners & Runners.B_1) == Runners.B_1;
                case Runner.B2: return (runners & Runners.B_2) == Runners.B_2;
                case Runner.B3: return (runners & Runners.B_3) == Runners.B_3;
            }
            return false;
        }
        public static int GetRunnerCount(this Runners runners) {
            return (runners.IsRunnerExists(Runner.B1) ? 1 : 0) + (runners.IsRunnerExists(Runner.B2) ? 1 : 0) + (runners.IsRunnerExists(Runner.B3) ? 1 : 0);
        }
        /// <summary>
        /// Runners in scoring position means anyone on second or third.
        /// </summary>
        public static bool IsRisp(this Runners runners) {
            return runners.IsRunnerExists(Runner.B2) || runners.IsRunnerExists(Runner.B3);
        }
    }
    
}
