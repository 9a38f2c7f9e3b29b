/*
 * Which side a batter hits from, including switch hitters.
 */
using UnityEngine;

namespace HRBall.DataModel
{
    public enum HitHand
    {
        LEFT,       // 左打ち
        RIGHT,      // 右打ち
        SWITCH      // スイッチヒッター
    }
}
