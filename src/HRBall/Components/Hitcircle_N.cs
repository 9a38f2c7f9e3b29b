/*
 * Draws a shrinking approach ring for the pitched ball and grades a hit by how far it has shrunk.
 * Its scale is read each frame from MgrPitchingBall's remaining catch time. The background ring is
 * sized once, when Play is set, so that both rings match at the decision moment.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Components
{
	public class Hitcircle_N : MonoBehaviour
	{
		[SerializeField]
		private UISprite approchCircle;
		[SerializeField]
		private UISprite bg;
		[SerializeField]
		protected UITweener posTween;

		[SerializeField] private float delay = 0.25f;

		protected bool play = false;

        protected float progress = 0.0f;
		protected MgrPitchingBall mgrPitchingBall;

		public bool Play
		{
			get { return play; }
			set
			{
				play = value;
				progress = 1;

				if (mgrPitchingBall == null)
				{
					mgrPitchingBall = FindObjectOfType<MgrPitchingBall>();
				}

				// Equals the value progress takes when ElapsedTime equals DecisionTime, so the
				// approach ring meets this ring at decision time; e.g. delay 0.25, CatchTime 0.5
				// and DecisionTime 0.4 give 0.45.
				float s = delay + (mgrPitchingBall.CatchTime - mgrPitchingBall.DecisionTime) / mgrPitchingBall.CatchTime;
				bg.transform.localScale = new Vector3(s, s, 1);
			}
		}

		void Start()
		{
			bg.spriteName = "circle_01";
			approchCircle.transform.localScale = Vector3.one;
		}

		void Update()
		{
			if (!play)	return;

			if (play && mgrPitchingBall != null)
			{
				// Starts at 1 + delay, clamped to 1, and drops below 1 only once less than 1 -
				// delay of CatchTime remains. It reaches 0 delay × CatchTime after the catch,
				// which stops the ring.
				progress = (mgrPitchingBall.CatchTimeRemain / mgrPitchingBall.CatchTime) + delay;
				if (progress >= 1.0f)
				{
					progress = 1.0f;
				}
				else if (progress <= 0.0f)
				{
					progress = 0.0f;
					play = false;
				}
			
				approchCircle.transform.localScale = new Vector3(progress, progress, 1.0f);
			}
		}

		public void ShowCircle(bool show)
		{
			if (show) posTween.ResetToBeginning();
			play = show;
			posTween.Play(show);
		}

		public void SetCircleState(bool bGoldenBall = false)
		{
			bg.spriteName = bGoldenBall == false ? "circle_01" : "circle_02";
			approchCircle.spriteName = bGoldenBall == false ? "circle_01_contact" : "circle_02_contact";
		}

		public void ResetState()
		{
			approchCircle.transform.localScale = Vector3.one;
		}
		public void SetFeverGauge(float cur, float total) { }

		public MiniGameDecision CheckHittingZone()
		{
			// Bands on progress: above 0.5 is MISS, (0.34, 0.5] is GOOD, (0.3, 0.34] is PERFECT,
			// and 0.3 or less is BAD.
			MiniGameDecision check = MiniGameDecision.MISS;

			if (progress > 0.5f)
			{
				check = MiniGameDecision.MISS;
			}
			else if (progress <= 0.5f && progress > 0.34f)
			{
				check = MiniGameDecision.GOOD;
			}
			else if (progress <= 0.34f && progress > 0.3f)
			{
				check = MiniGameDecision.PERFECT;
			}
			else
			{
				check = MiniGameDecision.BAD;
			}

			return check;
		}
	}
}
