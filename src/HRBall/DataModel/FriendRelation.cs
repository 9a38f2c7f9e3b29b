/*
 * Friend relation states, and whether stamps were sent, received or both.
 */
using UnityEngine;

namespace HRBall.DataModel {
	public enum FriendRelation {
		REQUEST,
		REQUESTED,
		FRIEND,
		REVOKED,
		NONE
	}

	public enum FriendStampStatus {
		NONE,
		STAMPED,
		BE_STAMPED,
		BOTH
	}
}
