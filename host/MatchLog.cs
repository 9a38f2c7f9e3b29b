using HRBall.Components;
using HRBall.Game;
using HRBall.View;
using UnityEngine;
using Valvador.UI;

namespace HRBall.Host
{
	/// <summary>
	/// The host's log of the InGame scene's match, read from the match classes as they play: the pitch
	/// (MgrPitchingBall), the batter's swing (his Animator's state), the batted ball (MgrBattedBall) and, when the
	/// match view's score panel has counted up, the score its top bar shows; a league game's result, its final score.
	/// </summary>
	public class MatchLog : MonoBehaviour
	{
		static readonly string[] swings = { "Upleft", "Up", "Upright", "Left", "Center", "Right", "Bottomleft", "Bottom", "Bottomright" };

		MgrPitchingBall pitching;
		MgrBattedBall batted;
		bool pitchLogged, swingLogged, battedLogged, scoreLogged, resultLogged;

		void Update()
		{
			if (pitching == null) pitching = FindObjectOfType<MgrPitchingBall>();
			if (batted == null) batted = FindObjectOfType<MgrBattedBall>();
			if (!pitchLogged && pitching != null && pitching.ElapsedTime > 0f)
			{
				pitchLogged = true;
				Debug.LogFormat("Pitch: {0} {1:0} km/h to {2}", pitching.PitchType, pitching.Velocity, pitching.PitchLocation);
			}
			Batter batter = FindObjectOfType<Batter>();
			if (!swingLogged && batter != null)
			{
				AnimatorStateInfo state = batter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
				string swing = System.Array.Find(swings, s => state.IsName("Base Layer.Swing." + s));
				if (swing != null)
				{
					swingLogged = true;
					Debug.LogFormat("Swing: {0}, the ball {1:0.00} m before the plate", swing, pitching.CurBall == null ? 0f : -pitching.CurBall.transform.position.z);
				}
			}
			if (!battedLogged && batted != null && batted.CurBattedBallPath != null)
			{
				battedLogged = true;
				var path = batted.CurBattedBallPath;
				Debug.LogFormat("Batted ball: {0:0} km/h at {1:0} deg, direction {2:0}; {3:0.0} m against a {4:0.0} m fence: {5}",
					path.Velocity, path.Angle, path.Direction, path.FlightDistance, path.FenceDistance, batted.CurResultCode);
			}
			var view = UIManager.Instance == null ? null : UIManager.Instance.CurrentView as GameTacticsPlayView;
			if (!scoreLogged && view != null && view.Find("ScorePannel").activeSelf && System.Array.Exists(view.Find("TopInfo/Home/Score").GetComponents<TweenValue>(), t => !t.enabled))
			{
				scoreLogged = true;
				Debug.LogFormat("Match score: away {0} - home {1}", view.Find<UILabel>("TopInfo/Away/Score").text, view.Find<UILabel>("TopInfo/Home/Score").text);
			}
			var result = FindObjectOfType<ResultStateController>();
			if (!resultLogged && result != null && result.Find("NextBtn").activeSelf)
			{
				resultLogged = true;
				Debug.LogFormat("Game result: away {0} - home {1}", result.Find<UILabel>("awayScore").text, result.Find<UILabel>("homeScore").text);
			}
		}
	}
}
