using UnityEngine;

namespace HRBall.DataModel {
    /// <summary>
    /// B1 to B9 follow fielder numbering from pitcher 1 to right fielder 9. B0 is a bunt and B10 is
    /// out of range.
    /// </summary>
    public enum CatchLocation {
        S,              // 三振
        B0,             // バントした
        B1,             // 投手誤球 キャッチしても落とした場合はこっち (投失)
        B2,             // 捕手誤球 キャッチしても落とした場合はこっち (捕逸)
        B3,             // 一塁手誤球 キャッチしても落とした場合はこっち
        B4,             // 二塁手誤球 キャッチしても落とした場合はこっち
        B5,             // 三塁手誤球 キャッチしても落とした場合はこっち
        B6,             // 遊撃手誤球 キャッチしても落とした場合はこっち
        B7,             // 左翼手誤球 キャッチしても落とした場合はこっち
        B8,             // 中堅手誤球 キャッチしても落とした場合はこっち
        B9,             // 右翼手誤球 キャッチしても落とした場合はこっち
        B10             // 範囲外処理(ファール扱い？)
    }
}
