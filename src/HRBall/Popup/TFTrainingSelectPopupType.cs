/*
 * Three popup modes, Register, Change and Training, with Max equal to 3.
 */
using HRBall.DataModel;
using HRBall.View;
using UnityEngine;

namespace HRBall.Popup
{
    public enum TFTrainingSelectPopupType
    {
        Register = 0,
        Change,
        Training,

        Max
    }
}
