/*
 * Consumable items that change team settings or extend the player locker.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    public enum CommonItem {
		PREFERED_TEAM_CHANGE_ITEM,
        TEAM_NAME_CHANGE_ITEM,
        PLAYER_LOCKER_EXTEND_ITEM
    }
}
