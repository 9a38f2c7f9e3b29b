/*
 * Ability grades declared from F to SSS, so their integer values run 0 to 17 in that order; each
 * Text attribute gives the label shown, e.g. DP displays as D+.
 */
using UnityEngine;
using HRBall.Common;

namespace HRBall.DataModel {
    public enum AbilityGrade {
        [Text("F")]
        F,
        [Text("E")]
        E,
        [Text("D")]
        D,
        [Text("D+")]
        DP,
        [Text("C")]
        C,
        [Text("C+")]
        CP,
        [Text("B")]
        B,
        [Text("B+")]
        BP,
        [Text("A")]
        A,
        [Text("A+")]
        AP,
        [Text("A++")]
        APP,
        [Text("S")]
        S,
        [Text("S+")]
        SP,
        [Text("S++")]
        SPP,
        [Text("SS")]
        SS,
        [Text("SS+")]
        SSP,
        [Text("SS++")]
        SSPP,
        [Text("SSS")]
        SSS
    }
}
