using UnityEngine;

namespace HRBall.DataModel {
	/// <summary>
	/// After AUTO and LOOKING, which are not timed swings, the members run from earliest to latest
	/// with PERFECT in the middle.
	/// </summary>
	public enum HitTimeDecision {
        AUTO,               // 自動
        LOOKING,            // 見送り
        MISS,               // 掠り
        EARLY_MISS,         // 空振りEARLYTOO
        EARLY_NORMAL,       // 空振りEARLY
        EARLY_GOOD,         // タイミング早め(良い)
        PERFECT,            // タイミング良い
        LATE_GOOD,          // タイミング遅め(良い)
        LATE_NORMAL,        // 空振りLATE
        LATE_MISS,          // 空振りLATETOO
    }
}
