using UnityEngine;

namespace HRBall.DataModel {
    /// <summary>
    /// Runner is zero, so an unset character type reads as Runner.
    /// </summary>
    public enum CutSceneCharacterType {
        Runner,         // ランナー
        Defender,       // 納球したほう(hit:キャッチした人)
        Catcher,        // 捕手
        Batter,         // 打者
        Judgment        // 表示用判定文字
    }
}
