/*
 * Checks single game rules outside any level: star counting from thresholds, reading the locale
 * table in a language's column, loading low resolution textures, and when a sound is done. The
 * tests that point the resources path at a temp folder put it back in finally, along with the
 * locale they changed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void StarsFollowTheThresholdsAndNeverDrop()
	{
		LevelScore score = new LevelScore("1", Achievements.highrating_gym, false, new int[] { 100, 200, 300 }, 60f);
		score.score = 250;
		// 250 reaches 100 and 200, which gives 2 stars; at 50 the stars stay 2, because they never
		// drop.
		score.CheckStars();
		Assert.Equal(2, score.stars);
		score.score = 50;
		score.CheckStars();
		Assert.Equal(2, score.stars);
		// An index of 0 gives the first threshold, 100; an index of 7 gives the last, 300.
		Assert.Equal(100, score.NeededUnlockScore(0));
		Assert.Equal(300, score.NeededUnlockScore(7));
	}

	[Fact]
	public void TheLocaleTableIsReadInTheChosenLanguagesColumn()
	{
		string resources = UnityPlayer.ResourcesPath;
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "Localization"));
		File.WriteAllText(Path.Combine(dir, "Localization", "test.txt"),
			"\"HELLO\",\"Hello\",\"Bonjour\",\"Ciao\",\"Hallo\",\"Hola\"\n\"TWO\",\"a, b|c\",\"x\",\"x\",\"x\",\"x\"\n");
		try
		{
			UnityPlayer.ResourcesPath = dir;
			Localization.Language = Localization.Languages.de;
			Localization.Initialize("Localization/test");
			Assert.Equal("Hallo", Localization.GetString("HELLO"));
			Localization.Language = Localization.Languages.en;
			Localization.Initialize("Localization/test");
			Assert.Equal("a, b\nc", Localization.GetString("TWO"));
			// A missing key comes back as its own name in brackets.
			Assert.Equal("[MISSING]", Localization.GetString("MISSING"));
		}
		finally
		{
			UnityPlayer.ResourcesPath = resources;
			Localization.Language = Localization.Languages.en;
			Localization.Initialize("Localization/locale");
		}
	}

	[Fact]
	public void LowResolutionChosenAfterTheStartLoadsTheLowTextures()
	{
		string resources = UnityPlayer.ResourcesPath;
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "Menu"));
		// Only LockLow.png is in the folder, so the loaded texture's name shows that the low
		// texture was chosen.
		File.Copy(Path.Combine(resources, "Menu", "Lock.png"), Path.Combine(dir, "Menu", "LockLow.png"));
		try
		{
			UnityPlayer.ResourcesPath = dir;
			// a manager of its own, as the game builds it at the start: the shared one stays at high resolution
			ResourcesManager manager = (ResourcesManager)Activator.CreateInstance(typeof(ResourcesManager), true);
			manager.SetResourcsManagerType(ResourceTypeLoader.LowRes);
			Assert.Equal("LockLow", manager.GetTexture("Menu/Lock")?.name);
		}
		finally
		{
			UnityPlayer.ResourcesPath = resources;
		}
	}

	[Fact]
	public void ASoundIsDoneOnlyOnceItHasStopped()
	{
		Play.Start("menu");
		SoundFile sound = new SoundFile("Audio/button_click_07", null, true);
		sound.Play();
		Assert.False(sound.DonePlaying());
		sound.Stop();
		Assert.True(sound.DonePlaying());
	}
}
