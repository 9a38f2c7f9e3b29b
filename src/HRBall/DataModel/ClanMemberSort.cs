using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	/// <summary>
	/// POSITION is zero, so it is the default member sort.
	/// </summary>
	public enum ClanMemberSort {
		POSITION,

		/// <summary>
		/// 加入日順.
		/// </summary>
		JOIN_DATE,

		TP,

		/// <summary>
		/// 累計出席択順.
		/// </summary>
		TOTAL_ATTENDANCE
	}
}
