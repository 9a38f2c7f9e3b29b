/*
 * Catcher character that receives the pitch. Before the pitch it signals a target location; when
 * the ball arrives it plays a catch animation for where it arrived, shows the ball in the mitt
 * with a sound chosen by pitch type, and raises onBallCatched from an animation event. Its
 * SetCustomize does not call the base version: it passes false to the customize component and does
 * not fetch the animator.
 */
using System;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
	public class Catcher : Character
	{
        public delegate void OnBallCatched();
        public OnBallCatched onBallCatched = null;
		public readonly float startCatchAniTime = 0.25f;
		
		[SerializeField]	protected GameObject ball;
		[SerializeField]	IKControl ikControl;
		
		protected PitchType pitchType;
		protected static int readyState = Animator.StringToHash("Base Layer.Ready");
		
		/// <summary>
		/// Replaces the base Update with an empty body, so the catcher does no per-frame state
		/// polling.
		/// </summary>
		protected override void Update()
		{
		}

        public override void SetReady()
        {
            base.SetReady();
			// The held ball is hidden again each time the catcher returns to ready.
			ball.SetActive(false);
			animator.SetTrigger ("Ready");
        }

		public void SetCatchWait()
		{
			animator.SetTrigger ("Wait");
		}

		public void SetCatchReady(PitchLocation location)
		{
			String stateName = String.Empty;

			// Maps locations onto the S0-S8 pose triggers with the same grouping Batter.SetBatting
			// uses for swings.
			switch (location)
			{
				case PitchLocation.S0:
				case PitchLocation.B0:	stateName = "S0"; break;
				case PitchLocation.S1:
				case PitchLocation.B1:	stateName = "S1"; break;
				case PitchLocation.S2:
				case PitchLocation.B2:	stateName = "S2"; break;
				case PitchLocation.S3:
				case PitchLocation.B3:
				case PitchLocation.B8:	stateName = "S3"; break;
				case PitchLocation.S4:	stateName = "S4"; break;
				case PitchLocation.S5:	
				case PitchLocation.B4:	
				case PitchLocation.B9:	stateName = "S5"; break;
				case PitchLocation.S6:	
				case PitchLocation.B5:	stateName = "S6"; break;
				case PitchLocation.S7:
				case PitchLocation.B6:	stateName = "S7"; break;
				case PitchLocation.S8:
				case PitchLocation.B7:	stateName = "S8"; break;
			}

			animator.SetTrigger (stateName);
		}
		
		public virtual void SetStartCatch(CatchLocation location, PitchType pitchType)
		{
			// Stored so ShowCatchBall can choose the catch sound later.
			this.pitchType = pitchType;
			
			string stateName = String.Empty;
			
			// Each catch zone maps to a pose trigger, and some zones share one: for example, B7
			// and B8 both play B5.
			switch (location)
			{
				case CatchLocation.S : 	stateName = "S4"; 	break;
				case CatchLocation.B0: 	stateName = "B1"; 	break;
				case CatchLocation.B1: 	stateName = "B2"; 	break;
				case CatchLocation.B2: 	stateName = "S3"; 	break;
				case CatchLocation.B3: 	stateName = "B4"; 	break;
				case CatchLocation.B4: 	stateName = "S6"; 	break;
				case CatchLocation.B5: 	stateName = "S5"; 	break;
				case CatchLocation.B6: 	stateName = "B7"; 	break;
				case CatchLocation.B7: 	stateName = "B5"; 	break;
				case CatchLocation.B8: 	stateName = "B5"; 	break;
				case CatchLocation.B9: 	stateName = "B8"; 	break;
				case CatchLocation.B10: stateName = "B9"; 	break;
			}
			
			animator.SetTrigger (stateName);
		}
		
		public override void SetCustomize(PlayerOrigin origin, TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType type, PitchHand? pitchHand = null)
		{
			this.origin = origin;
			this.preferedTeam = preferedTeam;
			this.homeAway = homeAway;
			
			if (customize == null)
			{
				customize = GetComponent<Customize>();
			}

			customize.SetCustomize(origin, preferedTeam, homeAway, type, false, pitchHand);

			SetReady();
		}

		public virtual void ShowCatchBall (bool show)
		{
			ball.SetActive(show);

			// FASTBALL plays the fastball catch sound; every other pitch type plays the off-speed
			// one.
			switch (pitchType)
			{
				case PitchType.FASTBALL: 
					Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CATCH_FASTBALL"); 
					break;

				default : //Etc
					Valvador.SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("CATCH_OFFSPEED"); 
					break;
			}
		}
		
		public void SetStand ()
		{
			animator.SetTrigger ("Stand");
		}

        public override void Reset()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }

            ResetAllTrigger();

            // Clears triggers and the IK stage, then returns to ready through SetReady, which also
            // hides the ball.
            ikControl.ResetStage();

            SetReady();
        }

        //Event
        public virtual void BallCatchEvent()
        {
            if (onBallCatched != null)
            {
                onBallCatched();
            }
        }
    }
}
