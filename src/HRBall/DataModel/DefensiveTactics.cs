/*
 * Defensive tactic choices; AUTO, at 0, is the default.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum DefensiveTactics {
        AUTO,
		CORNER,
        NONE
    }
}
