/*
 * Scout and Trade confirmation modes, with Max holding their count of 2.
 */
using HRBall.DataModel;
using HRBall.View;
using UnityEngine;

namespace HRBall.Popup
{
    public enum TradeConfirmPopupType
    {
        Scout = 0,
        Trade,
        Max
    }
}
