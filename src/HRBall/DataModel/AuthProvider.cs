/*
 * Authentication providers, with NONE as the zero default.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.DataModel {
    public enum AuthProvider {
        NONE,
        VALVADOR,
        TOY
    }
}
