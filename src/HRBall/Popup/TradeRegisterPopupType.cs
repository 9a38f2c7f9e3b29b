/*
 * Register, Withdrawal and UnRegister modes, numbered 0 to 2, with Max at 3.
 */
using UnityEngine;

namespace HRBall.Popup
{

    public enum TradeRegisterPopupType
    {
        Register = 0,
        Withdrawal,
        UnRegister,
        Max
    }
}
