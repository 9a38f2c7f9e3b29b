using System.Collections.Generic;

namespace HRBall.Popup
{
	public partial class TutorialPopup
	{
		/// <summary>
		/// Drops the queued touch steps on the button (every touch step when it is null) and hides the touch
		/// overlay, for a control whose tutorial tap is no longer wanted.
		/// </summary>
		public void RemoveTouch(UIButton button)
		{
			var kept = new Queue<Step>();
			foreach (var step in steps)
			{
				if (step.stepType != StepTypes.Touch || (button != null && step.collider.gameObject != button.gameObject))
				{
					kept.Enqueue(step);
				}
			}
			steps = kept;
			Find("Touch").SetActive(false);
		}
	}
}
