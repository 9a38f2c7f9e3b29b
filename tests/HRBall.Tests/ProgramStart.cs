using System;
using System.Collections.Generic;
using HRBall.Host;
using UnityEngine;
using Valvador.Data;
using Valvador.UI;

namespace HRBall.Tests
{
	/// <summary>
	/// Runs the program from its start as the host does (the game-server stand-in, the Intro scene, the dev sign-in and,
	/// on the stand-in's first login, the tutorial) to the lobby, then the player's taps given (IntroPlayer's
	/// "--tap Type.Method[:arg]" and "--type Type/path=text"). Game time runs Speed times faster than real time: loopback
	/// replies arrive within the frames a reply is waited for, and the tutorial's waits take less of the test's time.
	/// </summary>
	public sealed class ProgramStart : IDisposable
	{
		/// <summary>The exceptions the game logged while it ran.</summary>
		public readonly List<string> Exceptions = new List<string>();

		public ProgramStart(params string[] taps)
		{
			PlayerLoop.Reset();
			DataSync.ValueTypeDelegate = null;
			CommonData.team = null; // as in a new process: the stand-in's first sign-in is a first login
			IntroPlayer.LobbyReached = false;
			IntroPlayer.Taps.Clear();
			IntroPlayer.Taps.AddRange(taps);
			Application.logMessageReceived += OnLog;
			Program.Start();
		}

		void OnLog(string message, string stackTrace, LogType type)
		{
			if (type == LogType.Exception) Exceptions.Add(message + "\n" + stackTrace);
		}

		const int Speed = 4;

		/// <summary>Runs until the taps are made and done() holds, or maxSeconds of game time; gives done().</summary>
		public bool RunUntil(Func<bool> done, float maxSeconds = 90f)
		{
			for (float t = 0f; t < maxSeconds; t += 0.5f) {
				if (IntroPlayer.Taps.Count == 0 && done()) return true;
				PlayerLoop.Run(0.5f, PlayerLoop.DefaultDeltaTime, false);
				System.Threading.Thread.Sleep(500 / Speed);
			}
			return IntroPlayer.Taps.Count == 0 && done();
		}

		/// <summary>The popup of that type while it is shown, else null.</summary>
		public static T Shown<T>() where T : UIPopup
		{
			var popup = UIManager.Instance.FindPopup<T>();
			return popup != null && popup.IsActive ? popup : null;
		}

		/// <summary>
		/// The InGame and MiniGame scene builders register their views' prefabs once; the end of a run destroys
		/// them, so they are dropped for the next build to register again.
		/// </summary>
		public static void DropDestroyedPrefabs()
		{
			foreach (var path in new List<string>(Resources.Prefabs.Keys))
				if (Resources.Prefabs[path] == null) Resources.Prefabs.Remove(path);
		}

		public void Dispose()
		{
			// The replies still on their way are handled in this run, not in the next one's.
			IntroPlayer.Taps.Clear();
			for (int i = 0; i < 4; i++) {
				PlayerLoop.Run(0.25f, PlayerLoop.DefaultDeltaTime, false);
				System.Threading.Thread.Sleep(100);
			}
			Application.logMessageReceived -= OnLog;
			GameServerStart.Stop();
			PlayerLoop.Reset();
			DataSync.ValueTypeDelegate = null;
			BuildPhaseSetting.Instance.Apply(null);
			BuildPhaseSetting.Load(false);
		}
	}
}
