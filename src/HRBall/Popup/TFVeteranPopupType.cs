/*
 * Batter and Pitcher veteran popup modes, with Max one past them at 2.
 */
using HRBall.DataModel;
using HRBall.View;
using UnityEngine;

namespace HRBall.Popup
{
    public enum TFVeteranPopupType
    {
        /// <summary>
        /// 打者ベテラン
        /// </summary>
        Batter = 0,

        Pitcher,

        Max
    }
}
