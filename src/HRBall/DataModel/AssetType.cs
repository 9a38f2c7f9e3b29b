/*
 * Kinds of asset the game grants or spends; it shares names with Currency but not their values
 * (IAP is 0 here, 1 there).
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    public enum AssetType {
		IAP,
        GOLD,
        DIAMOND,
        BALL,
        NORMAL_TRADE_TICKET,
        PREMIUM_TRADE_TICKET,
        BALL_CHARGE_TICKET,
        SUB_SKILL_BOOK_LEVEL_1,
        SUB_SKILL_BOOK_LEVEL_2,
        SUB_SKILL_BOOK_LEVEL_3,
        INGAME_ITEM,
        TEAM_FACILITY_PARTS
    }
}
