using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Drives the start as a player would: a scene from its table, then the start's own commands.
internal static class Play
{
	internal static readonly List<string> Log = new List<string>();

	// The scene as the start loads it, with its random choices (victims' spawn points...) fixed by the seed.
	internal static void Start(string scene, int seed = 0)
	{
		// Seeded before anything loads, so every random choice of the scene comes from this seed.
		UnityEngine.Random.Seed(seed);
		UnityPlayer.Reset();
		Scenes.Register();
		// Cleared at each start, so counts such as the scene loads cover only this test.
		Log.Clear();
		UnityPlayer.Log = line => Log.Add(line);
		// Each start begins with the application counted valid.
		Constants.ValidApplication = true;
		UnityPlayer.Load(scene);
	}

	// Level 1 from its loading screen into play: taps until the game starts (the first time, the first tap shows the next tip).
	internal static void StartPlaying(int seed = 0)
	{
		Start("level1", seed);
		Do("wait 1");
		// At most three taps. A game still in its intro after them fails the next assertion.
		for (int i = 0; i < 3 && GameStateManager.Instance.CurrentState == GameStateManager.GameState.Intro; i++)
			Do("tap 480 320", "wait 0.1");
		Assert.Equal(GameStateManager.GameState.Play, GameStateManager.Instance.CurrentState);
	}

	internal static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Null(Program.Run(command));
	}

	// Runs frames until the condition holds or the time is up; tells whether it held.
	internal static bool RunUntil(Func<bool> condition, float seconds)
	{
		// Thirty frames a second, so 2 s is at most 60 frames, with one last check after the last
		// frame.
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			if (condition())
				return true;
			UnityPlayer.Frame();
		}
		return condition();
	}

	// The tap on a point of the floor plan, wherever the camera is now (origin top left, as the start takes it).
	internal static string TapAt(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// Unity's screen y runs up from the bottom, and the start's taps run down from the top.
		// For example, with a height of 640, y 100 becomes 540.
		return string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}", p.x, Screen.height - p.y);
	}

	internal static bool Shows(string text)
	{
		// Only what lies at least partly across the screen's width counts, so anything slid off to
		// either side is not shown.
		return UnityPlayer.LastFrame.Any(d => d.Text == text && d.Rect.xMax > 0 && d.Rect.x < Screen.width);
	}

	internal static string Scene
	{
		get { return UnityPlayer.SceneName(Application.loadedLevel); }
	}

	internal static GhostFace GhostFace
	{
		get { return GameObject.Find("GhostFace").GetComponent<GhostFace>(); }
	}

	internal static Victim VictimOfType(Victim.VictimType type)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Victim)).Cast<Victim>().First(v => v.victimType == type);
	}

	internal static LampState Lamp(string room)
	{
		return GameObject.Find("Lamp " + room).GetComponent<LampState>();
	}

	// GhostFace's knife, as a won slash QTE uses it, until the kill has scored; gives its score event.
	internal static Score.ScoreEventEntry Kill(Victim victim)
	{
		List<Score.ScoreEventEntry> scored = GameStateManager.Instance.Score.ScoreEntries;
		int before = scored.Count;
		GhostFace.SetTargetVictim(victim);
		GhostFace.KillTargetVictim();
		Assert.True(RunUntil(() => scored.Count > before, 2f));
		// The first entry added after the count taken above is this kill's.
		return scored[before];
	}
}
