/*
 * Outcome of a game from one side: win, loss or tie.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum GameDecision {
        WIN,
        LOSS,
        TIE
    }
}
