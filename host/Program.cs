using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HRBall.Host
{
	/// <summary>
	/// The start: does what Unity does when the game starts (loads the first scene, whose root objects
	/// the scene builders make), then runs the player loop until Application.Quit or the time limit.
	/// Usage: HRBall.Host [seconds of game time, default 5] [--realtime] [--tap Type.Method[:arg]] [--type Type/path=text] ...
	/// The taps and typing are the player's (IntroPlayer), in order, once the lobby shows.
	/// </summary>
	public static class Program
	{
		/// <summary>The first scene of the build.</summary>
		public const string FirstScene = "Intro";

		/// <summary>Builds each scene's root objects by scene name; scenes without a builder come up empty.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static int Main(string[] args)
		{
			float seconds = 5f;
			bool realTime = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--realtime") realTime = true;
				else if ((args[i] == "--tap" || args[i] == "--type") && i + 1 < args.Length) IntroPlayer.Taps.Add(args[i] + " " + args[++i]);
				else if (!float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					Console.Error.WriteLine("usage: HRBall.Host [seconds] [--realtime] [--tap Type.Method[:arg]] [--type Type/path=text] ...");
					return 2;
				}
			}

			// As Unity's console does, an exception's log line comes with where it was thrown.
			Application.logMessageReceived += (message, stackTrace, type) => {
				if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
					Console.Error.WriteLine("  " + string.Join("\n  ", stackTrace.Trim().Split('\n'), 0, Math.Min(4, stackTrace.Trim().Split('\n').Length)));
			};
			Start();
			int frames = PlayerLoop.Run(seconds, PlayerLoop.DefaultDeltaTime, realTime);
			GameServerStart.Stop();
			Console.WriteLine("HRBall host: ran " + frames + " frames, " + Time.time.ToString("F1", CultureInfo.InvariantCulture)
				+ " s of game time, scene " + SceneManager.GetActiveScene().name + (PlayerLoop.IsQuitting ? ", quit" : ""));
			return 0;
		}

		/// <summary>Starts the game-server stand-in and loads the first scene; the player loop then runs the game.</summary>
		public static void Start()
		{
			GameServerStart.Start();
			Scenes[FirstScene] = IntroScene.Build;
			Scenes["Lobby"] = IntroScene.BuildDataSource;
			Scenes["LoadingScene"] = IntroScene.BuildDataSource;
			Scenes[InGameScene.Name] = () => { IntroScene.BuildDataSource(); InGameScene.Build(); };
			Scenes[MiniGameScene.Name] = () => { IntroScene.BuildDataSource(); MiniGameScene.Build(); };
			SceneManager.buildScene = BuildScene;
			SceneManager.LoadScene(FirstScene);
		}

		static void BuildScene(string name)
		{
			Console.WriteLine("HRBall host: scene " + name);
			Action build;
			if (Scenes.TryGetValue(name, out build)) build();
			new GameObject("Player").AddComponent<IntroPlayer>();
			UIRoots.Build(name);
		}
	}
}
