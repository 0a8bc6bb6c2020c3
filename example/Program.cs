// The start: does the Unity player's part. It fills the scene table, loads the first scene and runs
// frames at 30 per second of game time between the commands it reads from standard input, until the
// input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scenes.Register();
		UnityPlayer.Load("splash");
		string line;
		while (!UnityPlayer.HasQuit && (line = Console.ReadLine()) != null)
		{
			string error = Run(line);
			if (error != null)
				Console.WriteLine(error);
		}
		return 0;
	}

	/// <summary>
	/// Runs one command; returns an error text or null.
	/// wait S | tap X Y | hold X Y S | drag X1 Y1 X2 Y2 S | pan X1 Y1 X2 Y2 S | key escape | show
	/// Screen points have their origin top left, as the GUI draws.
	/// </summary>
	public static string Run(string line)
	{
		string[] word = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0 || word[0].StartsWith("#"))
			return null;
		float[] n = new float[word.Length - 1];
		for (int i = 1; i < word.Length; i++)
			if (!float.TryParse(word[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]) && word[0] != "key")
				return "not a number: " + line;
		switch (word[0])
		{
			case "wait" when n.Length == 1:
				UnityPlayer.Run(n[0]);
				return null;
			case "tap" when n.Length == 2:
				Touch(n[0], n[1], true);
				UnityPlayer.Frame();
				Touch(n[0], n[1], false);
				UnityPlayer.Frame();
				return null;
			case "hold" when n.Length == 3:
				Touch(n[0], n[1], true);
				UnityPlayer.Run(n[2]);
				Touch(n[0], n[1], false);
				UnityPlayer.Frame();
				return null;
			case "drag" when n.Length == 5:
			case "pan" when n.Length == 5:
				int fingers = word[0] == "pan" ? 2 : 1;
				int frames = Math.Max(1, (int)Math.Round(n[4] / UnityPlayer.FrameTime));
				for (int f = 0; f <= frames; f++)
				{
					float t = (float)f / frames;
					Touch(n[0] + (n[2] - n[0]) * t, n[1] + (n[3] - n[1]) * t, true, fingers);
					UnityPlayer.Frame();
				}
				Touch(n[2], n[3], false, fingers);
				UnityPlayer.Frame();
				return null;
			case "key" when word.Length == 2 && word[1] == "escape":
				UnityPlayer.PressKey(KeyCode.Escape);
				UnityPlayer.Frame();
				return null;
			case "show":
				foreach (UnityPlayer.Drawn d in UnityPlayer.LastFrame)
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at {2:0},{3:0} size {4:0}x{5:0}",
						d.Kind, d.Text, d.Rect.x, d.Rect.y, d.Rect.width, d.Rect.height));
				return null;
		}
		return "unknown command: " + line;
	}

	private static void Touch(float x, float y, bool held, int fingers = 1)
	{
		UnityPlayer.SetMouse(x, Screen.height - y, held, fingers);
	}
}
