/*
 * Trade and Register card-selection modes, with Max holding their count of 2.
 */
using UnityEngine;

namespace HRBall.Popup
{

    public enum TradeSelectCardPopupType
    {
        Trade = 0,
        Register,
        Max
    }
}
