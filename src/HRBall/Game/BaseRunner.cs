/*
 * Base-runner character that swaps in the runner animator controller from the customize component
 * and plays its lead, run and back poses through animator triggers.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class BaseRunner : Character
	{
        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
		{
			base.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);

            animator.runtimeAnimatorController = customize.baseRunner;
        }

		public override void SetReady()
		{
            base.SetReady();

            animator.SetTrigger ("Ready");
		}

		public void SetLeadIdle()
		{
			animator.SetTrigger ("Leadidle");
		}

		public void SetLeadReady()
		{
			animator.SetTrigger ("Leadready");
		}

		public void SetRun()
		{
			animator.SetTrigger ("Run");
		}

		public void SetBack()
		{
			animator.SetTrigger ("Back");
		}

        /// <summary>
        /// Clears every pending trigger before jumping to the start of lead_standing, so a trigger
        /// set earlier cannot fire from the restored pose.
        /// </summary>
        public override void Reset()
        {
			if (animator == null)
			{
				animator = GetComponent<Animator>();
            }

            ResetAllTrigger();

            animator.Play("lead_standing", 0, 0);
        }
    }
}
