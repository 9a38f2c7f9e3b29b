/*
 * Member ranks within a clan, declared from MEMBER up to MASTER.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum ClanPosition {
		MEMBER,
		SUB_MASTER,
		MASTER
	}
}
