/*
 * Gacha campaign categories, with NORMAL_GACHA as the zero default.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
	public enum CampaignCategoryType {
		NORMAL_GACHA,
		POINT_GACHA,
		HUNDRED_YEN_GACHA,
		TEAM_GACHA,
		TICKET_GACHA
	}
}
