using UnityEngine;

namespace HRBall.Host
{
	/// <summary>
	/// The characters' animator controllers and clips, as the art holds them, in their plainest form: the states the
	/// match code's state checks name, the transitions by the triggers it sets, each clip's length and the events the
	/// code's handlers take (by name and time). No art.
	/// </summary>
	public static class InGameAnimations
	{
		/// <summary>
		/// The pitcher: Ready (IsReadyState), the three pitch forms, each releasing the ball (PitchingStart) after
		/// its form time (Pitcher.PitchFormAnitime) and going back to Ready, and the return of the ball (CatchBall).
		/// </summary>
		public static RuntimeAnimatorController Pitcher()
		{
			return new RuntimeAnimatorController { name = "Pitcher" }
				.State("Base Layer.Ready")
				.State("Base Layer.Over", 1.3f, "Base Layer.Ready", ("PitchingStart", 0.8f))
				.State("Base Layer.Side", 2f, "Base Layer.Ready", ("PitchingStart", 1.53f))
				.State("Base Layer.Under", 2f, "Base Layer.Ready", ("PitchingStart", 1.53f))
				.State("Base Layer.Return", 1f, "Base Layer.Ready", ("CatchBall", 0.5f))
				.On("Ready", "Ready").On("Over", "Over").On("Side", "Side").On("Under", "Under").On("Return", "Return");
		}

		/// <summary>
		/// The batter: the three ready stances (IsReadyState), the takeback (Batter.takeBackAniTime long, ready to hit
		/// at its end: HitReadyEvent), the nine swings, each meeting the ball (HittingEvent) 0.2 s in, and the run to
		/// first, which drops the bat (FlipBatEvent).
		/// </summary>
		public static RuntimeAnimatorController Batter()
		{
			var controller = new RuntimeAnimatorController { name = "Batter" }
				.State("Base Layer.Ready.Ready_O").State("Base Layer.Ready.Ready_L").State("Base Layer.Ready.Ready_C")
				.State("Base Layer.TakeBack", 0.8f, null, ("HitReadyEvent", 0.8f))
				.State("Base Layer.Run", 0f, null, ("FlipBatEvent", 0.1f))
				.On("Openstance", "Ready_O").On("Legkick", "Ready_L").On("Crouch", "Ready_C").On("Takeback", "TakeBack")
				.On("Run_L", "Run").On("Run_R", "Run");
			foreach (string swing in new[] { "Upleft", "Up", "Upright", "Left", "Center", "Right", "Bottomleft", "Bottom", "Bottomright" })
			{
				controller.State("Base Layer.Swing." + swing, 0.6f, null, ("HittingEvent", 0.2f)).On(swing, swing);
			}
			return controller;
		}

		/// <summary>The cut scenes' camera: each shot (CutSceneData's camera aniParam) ends its cut scene (CutSceneCameraEndEvent).</summary>
		public static RuntimeAnimatorController CutSceneCamera()
		{
			return new RuntimeAnimatorController { name = "CutSceneCamera" }
				.State("Base Layer.Idle")
				.State("Base Layer.HR_L_Center", 2f, null, ("CutSceneCameraEndEvent", 2f))
				.State("Base Layer.HR_R_Center", 2f, null, ("CutSceneCameraEndEvent", 2f))
				.State("Base Layer.HR_After", 2f, null, ("CutSceneCameraEndEvent", 2f));
		}
	}
}
