using UnityEngine;

namespace HRBall.DataModel {
    public enum HitDecision {
        NONE,           // ボールに当たらなかった
        MISS,           // スイングしたが前か後ろで当たった
        FASTNORMAL,     // タイミング早め(普通)
        FASTGOOD,       // タイミング早め(良い)
        PERFECT,        // タイミング良い
        SLOWGOOD,       // タイミング遅め(良い)
        SLOWNORMAL,     // タイミング遅め(普通)
        /// <summary>
        /// MAX is a count marker, not a decision. It equals seven, the number of members before it.
        /// </summary>
        MAX,            // 最大値エンムの終わり
    }
}
