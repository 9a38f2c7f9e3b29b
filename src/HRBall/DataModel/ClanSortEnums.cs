/*
 * Field and direction used to sort clan lists; DESC is the default order.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum ClanSortOption {
		MEMBER_COUNT,
		CREATED_DATE
	}

	public enum ClanSortOrder {
		DESC,
		ASC
	}
}
