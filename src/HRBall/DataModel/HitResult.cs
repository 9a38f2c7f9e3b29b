using UnityEngine;

namespace HRBall.DataModel {
    public enum HitResult {
        /// <summary>
        /// NONE marks a result not yet judged and is the default.
        /// </summary>
        NONE,               // 結果判定前
        HR,                 // ホームラン
        H,                  // ヒット
        G,                  // ゴロ
        F                   // フライ
    }
}
