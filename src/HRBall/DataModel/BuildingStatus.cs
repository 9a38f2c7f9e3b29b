/*
 * States a team facility building can be in, BUILDABLE first at 0.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum BuildingStatus {
		BUILDABLE,
		NORMAL,
		UPGRADABLE,
		BUILDING,
		BUILD_COMPLETE
	}

}
