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
		score.CheckStars();
		Assert.Equal(2, score.stars);
		score.score = 50;
		score.CheckStars();
		Assert.Equal(2, score.stars);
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
			Assert.Equal("[MISSING]", Localization.GetString("MISSING"));
		}
		finally
		{
			UnityPlayer.ResourcesPath = resources;
			Localization.Language = Localization.Languages.en;
			Localization.Initialize("Localization/locale");
		}
	}
}
