/*
 * Drives a fielder's animator: after base setup it switches to the defender controller, sets the
 * LHand flag from the player's pitch hand and fires a random standing trigger. InField and
 * OutField are plain triggers, and Reset reruns SetReady after ResetAllTrigger.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Defender : Character
    {
        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
        {
            base.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);
            animator.runtimeAnimatorController = customize.defender;
            animator.SetBool("LHand", origin.pitchHand == PitchHand.LEFT);
            SetReady();
        }

        public override void SetReady()
        {
            base.SetReady();
            // The int overload of Random.Range excludes its upper bound, so idx is 0 or 1.
            int idx = Random.Range(0, 2);
            animator.SetTrigger("Standing_" + idx);
        }

        public void SetOutField()
        {
            animator.SetTrigger("OutField");
        }

        //필드 아웃땐 OutField() Trigger
        public void SetInField()
        {
            animator.SetTrigger("InField");
        }

        public override void Reset()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            ResetAllTrigger();

            SetReady();
        }
    }
}
