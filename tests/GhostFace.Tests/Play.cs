using System.Collections.Generic;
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
		UnityEngine.Random.Seed(seed);
		UnityPlayer.Reset();
		Scenes.Register();
		Log.Clear();
		UnityPlayer.Log = line => Log.Add(line);
		Constants.ValidApplication = true;
		UnityPlayer.Load(scene);
	}

	internal static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Null(Program.Run(command));
	}

	internal static bool Shows(string text)
	{
		return UnityPlayer.LastFrame.Any(d => d.Text == text && d.Rect.xMax > 0 && d.Rect.x < Screen.width);
	}

	internal static string Scene
	{
		get { return UnityPlayer.SceneName(Application.loadedLevel); }
	}
}
