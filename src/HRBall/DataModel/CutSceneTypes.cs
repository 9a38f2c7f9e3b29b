using UnityEngine;

namespace HRBall.DataModel {
    /// <summary>
    /// Per the notes beside each name, a trailing O marks an out and a trailing E marks an error.
    /// HRAfter follows HR.
    /// </summary>
    public enum CutSceneTypes {
        GO,     // ゴロアウト
        LO,     // ライナーアウト
        AO,     // アピールアウト
        PFO,    // ポップフライアウト
        IFFO,   // 内野フライアウト
        OFFO,   // 外野フライアウト
        H1,     // 安打(レフト前とかセンター前とか)
        XBH,    // 二塁打三塁打
        GE,     // ゴロエラー
        LE,     // ライナーエラー
        PFE,    // ポップフライエラー
        AE,     // アピールプレーエラー
        HE,     // エラーによる出塁
        BB,     // 四死球
        BaseFielding,   // めくり
        HomeIn,         // hitError時のホームイン
        HR,       // ホームラン
		HRAfter,  // HRイベントの後のモーション
    }
}
