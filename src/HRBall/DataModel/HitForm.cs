/*
 * Batting stance forms; NULL at 0 is the enum's default.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum HitForm {
        NULL,
        STANDARD,               // 標準
        OPENSTANCE,
        LEGKICK,                // 振決
        CROUCH,                 // しゃがみ (バット変化なしっぽい)
    }
}
