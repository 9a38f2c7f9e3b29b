/*
 * Actions to take after an error; NONE at 0 means no action.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    public enum ErrorAction {
        NONE,
        LOGIN,
        LOGOUT,
        HOME,
        MARKET,
        MAINTENANCE,
    }
}
