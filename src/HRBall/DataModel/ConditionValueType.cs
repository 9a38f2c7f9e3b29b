/*
 * Kinds of value a condition can hold, ENUM being the zero default.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum ConditionValueType {
		ENUM,
		INT,
		BOOL,
		PREFERED_TEAM,
		SINGLE_TEAM,
		RANGE
	}
}
