/*
 * Batter character that turns game events into animator triggers for stance, swing direction by
 * pitch location, bunts, running and outcomes. SetCustomize installs the batter controller, sets
 * the LHand flag from the hitting hand (and, for a switch hitter, from the pitcher's hand), then
 * enters the ready stance. Animation events call back into the class: HitReadyEvent re-arms
 * IsHitReady and the stance, HittingEvent raises onHitting, and FlipBatEvent hides the bat. Update
 * clears the Takeback and Readyswing triggers once their states are reached, so they cannot fire a
 * second time.
 */
using System;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
	public class Batter : Character
	{
		/// <summary>
		/// Full-path hashes that Update and IsReadyState compare with the current base-layer state.
		/// They must match the state names in the controller.
		/// </summary>
		protected static int takeBackState	= Animator.StringToHash("Base Layer.TakeBack"	);
		protected static int runState		= Animator.StringToHash("Base Layer.Run"		);

		protected static int readySwingState = Animator.StringToHash("Base Layer.battingswing");

		protected static int readyStateOpenstance	= Animator.StringToHash("Base Layer.Ready.Ready_O");
		protected static int readyStateCrouch		= Animator.StringToHash("Base Layer.Ready.Ready_C");
		protected static int readyStateLegkick		= Animator.StringToHash("Base Layer.Ready.Ready_L");

        public delegate void OnHitting();
        public OnHitting onHitting = null;
		public readonly float takeBackAniTime = 0.8f;

		bool isHitReady = true;

		public bool IsHitReady { get { return isHitReady; } }

        public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
		{
			base.SetCustomize(origin, preferedTeam, homeAway, type, pitchHand);

			animator.runtimeAnimatorController = customize.batter;

            switch (origin.hitHand)
            {
				case HitHand.LEFT:	
					animator.SetBool("LHand", true);	
					break;
				case HitHand.RIGHT:	
					animator.SetBool("LHand", false);	
					break;
				case HitHand.SWITCH: 
					// A switch hitter bats right (LHand false) only against a left-handed pitcher;
					// a right-handed or unknown pitcher gives LHand true.
					if(pitchHand == PitchHand.LEFT && pitchHand != null)
					{
						animator.SetBool("LHand", false);
					}
					else 
					{	animator.SetBool("LHand", true);	}
					break;
            }

			SetReady ();
		}

		protected override void Update()
        {
			// Does nothing each frame until SetCustomize has installed a controller.
			if (animator.runtimeAnimatorController == null)
			{
				return;
			}

            currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
			
            if (currentBaseState.fullPathHash == takeBackState)
            {
                animator.ResetTrigger("Takeback");
            }
			else if (currentBaseState.fullPathHash == readySwingState)
			{
				animator.ResetTrigger("Readyswing");
            }
        }

        public override void SetIdle()
        {
            base.SetIdle();

			customize.CurBat.SetActive (true);
        }

        public override void SetReady()
        {
            base.SetReady();

			// STANDARD uses the same trigger as the open stance.
			switch (origin.hitForm)
			{
				case HitForm.STANDARD:		animator.SetTrigger("Openstance");	break;
				case HitForm.OPENSTANCE:	animator.SetTrigger("Openstance");	break;
				case HitForm.LEGKICK:		animator.SetTrigger("Legkick");		break;
				case HitForm.CROUCH:		animator.SetTrigger("Crouch");		break;
			}
		}

        public void SetBatting(PitchLocation location, bool isHomerunHit = false)
        {
            String stateName = String.Empty;

            // Strike locations S0-S8 go row by row across a 3x3 grid of swing triggers. Ball
            // locations share an edge cell: for example, B4 and B9 swing Right and B5 swings
            // Bottomleft. Only S4 gives Center.
            switch (location)
            {
                case PitchLocation.S0:
                case PitchLocation.B0:
                    stateName = "Upleft";
                    break;
                case PitchLocation.S1:
                case PitchLocation.B1:
                    stateName = "Up";
                    break;
                case PitchLocation.S2:
                case PitchLocation.B2:
                    stateName = "Upright";
                    break;
                case PitchLocation.S3:
                case PitchLocation.B3:
				case PitchLocation.B8:
                    stateName = "Left";
                    break;
                case PitchLocation.S4:
                    stateName = "Center";
                    break;
				case PitchLocation.S5:
				case PitchLocation.B4:
				case PitchLocation.B9:
                    stateName = "Right";
                    break;
				case PitchLocation.S6:
				case PitchLocation.B5:
                    stateName = "Bottomleft";
                    break;
				case PitchLocation.S7:
				case PitchLocation.B6:
                    stateName = "Bottom";
                    break;
				case PitchLocation.S8:
				case PitchLocation.B7:
                    stateName = "Bottomright";
                    break;
            }

            animator.SetTrigger(stateName);
        }

        public void SetHit()
        {
			animator.SetTrigger("Hit");
        }

		public void SetBunt()
		{
			animator.SetTrigger("Bunt");
		}


		public void SetBuntHit(PitchLocation location)
		{
			var stateName = String.Empty;

			// A bunt uses only the row: S0-S2 bunt up, S3-S5 center and S6-S8 bottom, with ball
			// locations grouped as in SetBatting.
			switch (location)
			{
			case PitchLocation.S0:
			case PitchLocation.S1:
			case PitchLocation.S2:
			case PitchLocation.B0:
			case PitchLocation.B1:
			case PitchLocation.B2:
				stateName = "Buntup";
				break;
			case PitchLocation.S3:
			case PitchLocation.S4:
			case PitchLocation.S5:
			case PitchLocation.B3:
			case PitchLocation.B4:
			case PitchLocation.B8:
			case PitchLocation.B9:
				stateName = "Buntcenter";
				break;
			case PitchLocation.S6:
			case PitchLocation.S7:
			case PitchLocation.S8:
			case PitchLocation.B5:
			case PitchLocation.B6:
			case PitchLocation.B7:
				stateName = "Buntbottom";
				break;
			}

			animator.SetTrigger (stateName);
		}

        public void SetFilpRun()
        {
            // Reads back the LHand flag set in SetCustomize, so the run animation matches the side
            // the batter stood on.
            if (animator.GetBool("LHand"))
            {
                animator.SetTrigger("Run_L");
            }
            else
            {
                animator.SetTrigger("Run_R");
            }
        }

        public void SetTakeback()
		{
			// IsHitReady stays false from the take-back until the animation calls HitReadyEvent.
			isHitReady = false;
            animator.SetTrigger("Takeback");
        }

		public void SetReadyswing()
		{
			switch (origin.hitForm)
			{
				case HitForm.STANDARD:		animator.SetTrigger("Readyswing_openstance"	); break;
				case HitForm.OPENSTANCE:	animator.SetTrigger("Readyswing_openstance"	); break;
				case HitForm.CROUCH:		animator.SetTrigger("Readyswing_crouch"		); break;
				case HitForm.LEGKICK:		animator.SetTrigger("Readyswing_legkick"	); break;
			}
		}

		public void SetLooking ()
		{
			animator.SetTrigger("Looking");
		}

        public void SetOut()
        {
            // Random.Range with int arguments excludes the upper bound, so 0, 1 and 2 each pick
            // one of the three out reactions.
            int i = UnityEngine.Random.Range(0, 3);
			switch (i)
			{
			case 0: 
	            animator.SetTrigger("Out");
				break;
			case 1: 
				animator.SetTrigger("Out01");
				break;
			case 2: 
				animator.SetTrigger("Out02");
				break;
			}
        }

        public void SetDeadball()
        {
            animator.SetTrigger("Deadball");
        }

        public void SetGameover()
        {
            animator.SetTrigger("Gameover");
        }

        public override bool IsReadyState()
        {
            currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
            // The batter counts as ready in any of the three stance sub-states of Ready; STANDARD
            // uses Ready_O.
            if (currentBaseState.fullPathHash == readyStateOpenstance ||
                currentBaseState.fullPathHash == readyStateLegkick ||
                currentBaseState.fullPathHash == readyStateCrouch)
            {
                return true;
            }

            return false;
        }

        public override void Reset()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            ResetAllTrigger();

			// Jumps straight to the stance state for the hit form instead of going through
			// triggers, after all pending triggers have been cleared.
			switch (origin.hitForm)
			{
				case HitForm.STANDARD:		animator.Play("Ready_O", 0, 0);	break;
				case HitForm.OPENSTANCE:	animator.Play("Ready_O", 0, 0);	break;
				case HitForm.LEGKICK:		animator.Play("Ready_L", 0, 0);	break;
				case HitForm.CROUCH:		animator.Play("Ready_C", 0, 0);	break;
			}
        }


        //Event
		void HitReadyEvent()
		{
			// Called from an animation event. Re-arms the swing and sets the stance trigger again
			// for the batter's hit form.
			isHitReady = true;
			SetReady();
		}
       
        void HittingEvent()
        {
            if(onHitting != null)
            {
                onHitting();
            }
        }

        void FlipBatEvent()
        {
            // Hides the bat; SetIdle shows it again.
            customize.CurBat.SetActive(false);
        }
	}
}
