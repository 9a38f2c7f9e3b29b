/*
 * Player stats used for evaluation; HR is its only member.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    public enum EvaluationPlayerStats {
		HR,
    }
}
