/*
 * Base class for the field characters. It holds the animator, the customize component and the
 * player, team and side data, and offers virtual hooks for customizing, idle, ready, reset and
 * ready-state checks. Because SetCustomize or a hook can run before Start, most entry points fetch
 * the animator when it is still null.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
    public class Character : MonoBehaviour
    {
        protected Customize customize;

        //Animator
        protected AnimatorStateInfo     currentBaseState;			// base layerに関連するState参照用	
        protected Animator              animator;
        protected PlayerOrigin          origin;
        protected TeamOrigin            preferedTeam;
        protected HomeAway              homeAway;

        public PlayerOrigin playerOrigin { get { return origin; } }

        protected virtual void Start()
        {
			animator	= GetComponent<Animator>();
			customize	= GetComponent<Customize>();
        }

		protected virtual void Update()
		{
		}

        public virtual void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
		{
			this.origin = origin;
			this.preferedTeam = preferedTeam;
			this.homeAway = homeAway;

			if (animator == null)
			{
				animator = GetComponent<Animator>();
			}

			if(customize == null)
			{
				customize = GetComponent<Customize>();
			}
		}

		public virtual void SetIdle()
		{
			if (animator == null)
			{
				animator = GetComponent<Animator>();
			}

			if (customize == null)
			{
				customize = GetComponent<Customize>();
			}
			animator.SetTrigger ("Idle");
		}

		public virtual void SetReady()
		{
			if (animator == null)
			{
				animator = GetComponent<Animator>();
			}
		}

		public void SetAnimationSpeed(float speed)
		{
			animator.speed = speed;
		}

		protected void ResetAllTrigger()
		{
			if (animator == null)
			{
				return;
			}

			// Walks every parameter of the current controller and resets only the triggers,
			// leaving bools such as LHand unchanged.
			for (int i = 0; i < animator.parameters.Length; i++)
			{
				AnimatorControllerParameter param = animator.parameters[i];
				if (param.type == AnimatorControllerParameterType.Trigger)
				{
					animator.ResetTrigger(param.name);
				}
			}
        }

        public virtual void Reset()
        {
			if (animator == null)
			{
				animator = GetComponent<Animator>();
            }

            ResetAllTrigger();

            // Play with layer 0 and normalized time 0 restarts the Ready state from its first
            // frame.
            animator.Play("Ready", 0, 0);
        }

        public virtual bool IsReadyState()
        {
            // The base class treats every state as ready; Batter narrows this.
            return true;
        }
    }
}
