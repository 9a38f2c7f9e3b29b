/*
 * Currencies a price can be paid in; FREE is 0, the default.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum Currency {
		FREE,
		IAP,
		GOLD,
		DIAMOND,
		BALL,
		BALL_CHARGE_TICKET
	}
}
