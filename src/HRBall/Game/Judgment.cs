/*
 * Fires judgment animation triggers: Ready on SetReady, Out or Ball from a PaResultCode, Strike or
 * Ball from a pitch result, and Start and Stand on request. Result codes or pitch results outside
 * those cases fire nothing.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Judgment : Character
    {
        public override void SetReady()
        {
            base.SetReady();
            animator.SetTrigger("Ready");
        }

        public void SetJudgment(PaResultCode code)
        {
            if (code.IsSO())
            {
                animator.SetTrigger("Out");
            }
            else if (code.IsB())
            {
                animator.SetTrigger("Ball");
            }
        }

        public void SetJudgment(PitchResult result)
        {
            switch (result)
            {
                case PitchResult.LOOKING_S:
                case PitchResult.SWINGING_S:
                    animator.SetTrigger("Strike");
                    break;
                case PitchResult.B:
                    animator.SetTrigger("Ball");
                    break;
            }
        }

        public void SetStart()
        {
            // SetStart fetches the Animator itself when none is assigned yet; the other calls
            // dereference animator without that check.
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            animator.SetTrigger("Start");
        }

        public void SetStand()
        {
            animator.SetTrigger("Stand");
        }
    }
}
