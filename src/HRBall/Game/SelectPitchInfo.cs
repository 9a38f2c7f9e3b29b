/*
 * Carries the pitch type, timing decision and touch position chosen for a pitch.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class SelectPitchInfo
    {
        public PitchType type;
        public PitchTimeDecision decision;
        public Vector3 touchPos;
    }
}
