using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The engine is one static world: the tests share it one at a time, with PlayerPrefs in a file of their own.
internal static class TestSetup
{
	[ModuleInitializer]
	internal static void Init()
	{
		// A new file name for each run, so runs never read one another's prefs.
		UnityPlayer.PrefsPath = Path.Combine(Path.GetTempPath(), "ghostface-tests-" + Guid.NewGuid().ToString("N") + ".txt");
		Scenes.Register();
	}
}
