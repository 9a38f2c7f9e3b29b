/*
 * Plays the camera's transform and field-of-view tweens together: forward to enter the pitching
 * view, and in reverse after a 1.5 second delay to leave it. TweenEnd_PitchingView reports the
 * finished direction through onPitchingViewFinished.
 */
using UnityEngine;

namespace HRBall.MiniGame
{
	public class TweenCamera_StrikeDerby : MonoBehaviour
	{
		public delegate void OnPitchingViewFinished(bool isStart);
		public OnPitchingViewFinished onPitchingViewFinished;

		public TweenTransform tween_transform;
		public TweenFOV tween_Fov;

		public void TweenPitchingView(bool show)
		{
			if (show)
			{
				tween_transform.delay = 0.0f;
				tween_Fov.delay = 0.0f;
			}
			else
			{
				tween_transform.delay = 1.5f;
				tween_Fov.delay = 1.5f;
			}

			tween_transform.Play(show);
			tween_Fov.Play(show);
		}

		public void TweenEnd_PitchingView(UITweener tweener)
		{
			bool isStart = false;
			// Forward reports true; Reverse or any other direction reports false.
			if (tweener.direction == AnimationOrTween.Direction.Forward)
			{
				isStart = true;
			}
			else if (tweener.direction == AnimationOrTween.Direction.Reverse)
			{
				isStart = false;
			}

			if (onPitchingViewFinished != null)
			{
				onPitchingViewFinished(isStart);
			}
		}
	}
}
