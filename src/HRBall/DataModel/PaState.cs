/*
 * Game situation at the start of a plate appearance: inning, outs, count, base runners, each
 * team's current batter and score, triggered skills and win expectancy. A helper resolves any
 * runner slot to a player id.
 */
using Valvador.LitJson;

namespace HRBall.DataModel {
    public class PaState {
        [JsonProperty("i")] public int inning;  // 現在のイニング
        [JsonProperty("t")] public HomeAway offense;  // 攻撃チームを0,1で
        [JsonProperty("n")] public int inningPaNum;  // 現在の回の何打席目か
        [JsonProperty("o")] public int outs;  // 現在のアウト数
        [JsonProperty("ba")] public int balls;  // 現在のプレイのボール数
        [JsonProperty("st")] public int strikes;  // 現在のプレイのストライク数
        [JsonProperty("r")] public int[] runners;  // 現在の走者のPID - RunnersUtils.GetRunnerで取ると便利
        [JsonProperty("b")] public int[] batters;  // チームごとの打者のPID
        [JsonProperty("s")] public int[] scores;  // チームごとの得点
        [JsonProperty("tps")] public TriggeredSubSkills triggeredPitcherSubSkills;  // スキル発動条件を満たしたアクティブサブスキル
        [JsonProperty("tbs")] public TriggeredSubSkills triggeredBatterSubSkills;  // スキル発動条件を満たしたアクティブサブスキル
        [JsonProperty("we")] public double winExpectancy;  // プレイ開始時点での勝利期待値
        [JsonProperty("li")] public double leverageIndex;  // プレイの緊迫度
        [JsonProperty("int")] public PaInterruption interruption;  // イベント中断時のみ

        public int GetRunner(Runner runner) {
            // The batter-runner is the offense's current batter, indexed by the team value; base
            // runners sit at index base minus one, so B1 reads runners[0].
            return runner == Runner.BR ? batters[(int)offense] : runners[(int)runner - 1];
        }
        public bool IsRunnerExists(Runner runner) {
            // A player id of 0 means the slot is empty.
            return GetRunner(runner) != 0;
        }
    }
    
}
