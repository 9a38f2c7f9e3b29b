/*
 * Four trade outcomes, from Success at 0 to Timeout at 3, with no Max member.
 */
using HRBall.DataModel;
using HRBall.View;
using UnityEngine;

namespace HRBall.Popup
{
    public enum TradeResultPopupType
    {
        Success = 0,
        TradeEnd,
        UnRegist,
        Timeout,
    }
}
