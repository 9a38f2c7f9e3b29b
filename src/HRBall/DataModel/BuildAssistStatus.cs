/*
 * Status of a build assist request, REQUESTED being the default.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum BuildAssistStatus {
		REQUESTED,
		CAN_NOT_ASSISTED,
		ASSISTED
	}

}
