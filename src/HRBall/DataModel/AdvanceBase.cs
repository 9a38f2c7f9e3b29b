/*
 * Codes for how a runner advances or is put out; N sits at 0, the enum default.
 */
using UnityEngine;

namespace HRBall.DataModel {
    public enum AdvanceBase {
        N,
        H,
        B,
        E,
        TE,
        SB,
        CS,
        AB,
        ABO,
        RT,
        RTO,
        XB,
        XBO,
        RB,
        RBO,
        TU,
        TUO,
        ET,
        AO,
        PK
    }
}
