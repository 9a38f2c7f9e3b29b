/*
 * Two in-game view modes, Batter and Pitcher, with Max equal to 2.
 */
using UnityEngine;
using HRBall.Simulation;
using HRBall.DataModel;

namespace HRBall.View
{
    public enum InGameViewType
    {
        Batter = 0,
        Pitcher,
        Max
    }
}
