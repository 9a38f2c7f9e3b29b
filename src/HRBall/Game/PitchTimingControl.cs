/*
 * Runs a timing bar. A control slider sweeps from 0 to 1 and wraps, while three sliders mark where
 * the NORMAL, GOOD and PERFECT bands end. CheckDecision compares the control against these bands
 * and lights the matching effect. SetRange must place the bands before a decision is read.
 */
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Game
{
	public class PitchTimingControl : MonoBehaviour
	{
		[SerializeField]
		private UISlider normal;
		[SerializeField]
		private UISlider good;
		[SerializeField]
		private UISlider perfect;
		[SerializeField] 
		private UISlider control;
		[SerializeField]
		private float speed = 0.90f;
		
		[SerializeField]
		private EffectManager normalEffect;
		[SerializeField]
		private EffectManager goodEffect;
		[SerializeField]
		private EffectManager perfectEffect;

		private bool bShow;

		public bool Show
		{
			set { bShow = value; }
		}

		public bool CheckPerfect { get; set; }
		public bool PerfectTiming { get; set; }

		void OnEnable()
		{
			control.value = 0;
			ResetEffect();
		}

		void Update()
		{
			if (bShow)
			{
				// At speed 0.9, one sweep takes about 1.1 s. With CheckPerfect set, the sweep
				// halts on the first frame that reaches the good boundary and raises PerfectTiming
				// instead of wrapping.
				control.value += speed * Time.deltaTime;
				if (CheckPerfect && control.value >= good.value)
				{
					CheckPerfect = false;
					bShow = false;
					PerfectTiming = true;
					return;
				}
				if (control.value >= 1.0f)
				{
					control.value = 0;
				}
			}
		}

		public void SetRange(int goodSize, int perfectSize)
		{
			// Sizes are in units of a 420-wide bar; e.g. goodSize 60 and perfectSize 30 give
			// normal 330/420 ≈ 0.786 and good 390/420 ≈ 0.929, leaving the rest up to 1 as
			// PERFECT.
			int fullSize = 420;
			int normalSize = fullSize - goodSize - perfectSize;

			normal.value = (float)normalSize / (float)fullSize;
			good.value = (float)(normalSize + goodSize) / (float)fullSize;
			perfect.value = 1.0f;
		}

		public PitchTimeDecision CheckDecision()
		{
			// Stops the sweep so the graded value stays on screen. Only the effect of the chosen
			// band is switched on, and OnEnable switches them all off again.
			bShow = false;
			PitchTimeDecision decision = PitchTimeDecision.NORMAL;

			float check = control.value;
			if (check >= 0.0f && check <= normal.value)
			{
				decision = PitchTimeDecision.NORMAL;

				if (normalEffect != null)
				{
					normalEffect.Set(true);
				}
			}
			else if (check > normal.value && check <= good.value)
			{
				decision = PitchTimeDecision.GOOD;

				if (goodEffect != null)
				{
					goodEffect.Set(true);
				}
			}
			else if (check > good.value && check <= perfect.value)
			{
				decision = PitchTimeDecision.PERFECT;

				if (perfectEffect != null)
				{
					perfectEffect.Set(true);
				}
			}

			return decision;
		}

		private void ResetEffect()
		{
			if (normalEffect != null)
			{
				normalEffect.Set(false);
			}

			if (goodEffect != null)
			{
				goodEffect.Set(false);
			}

			if (perfectEffect != null)
			{
				perfectEffect.Set(false);
			}
		}
	}
}
