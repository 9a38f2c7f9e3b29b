using UnityEngine;

namespace HRBall.DataModel {
    /// <summary>
    /// NONE is zero, so a fielder with no action set does nothing. SO_TR is the waiting counterpart
    /// of TR.
    /// </summary>
    public enum FieldingAction {
        NONE,       // 何もしない
        PK,         // 普通にキャッチ
        BT,         // バントキャッチ(3B 1B)
        E,          // キャッチ出来ずにエラー
        AO,         // アピールアウト(投飛球buntの時)
        GF,         // ゴロで転送
        TR,         // アピールで転送(投 1B)
        FP,         // ファンブルして転送
        RL,         // 送球を横で待つ
        TH,         // 送球を投げる
        EF,         // エラー時のファンブルキャッチ
        PB,         // 打者扱いで打球方向へ走る（エラー・安打に関わらず）
        SO,         // ベース守備位置で待機
        SO_TR,      // アピールアウト転送で待機
    }
}
