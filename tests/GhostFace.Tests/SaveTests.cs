/*
 * Checks that settings and statistics round-trip through PlayerPrefs as JSON strings, and that
 * broken or older saves still load. The settings test resets and saves before it ends, and the
 * statistics test puts back the string it read first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SettingsAreSavedToPlayerPrefsAndReadBack()
	{
		Settings.Instance.Global.MusicVolume = 12;
		Settings.Instance.Global.FirstLevelPlayed = true;
		Settings.Instance.ShownTips = new List<TipMenu.Tip> { TipMenu.Tip.CutPowerLine };
		Settings.Instance.Save();
		Assert.Contains("\"MusicVolume\":12", PlayerPrefs.GetString("settings"));

		// Reset clears memory first, so the values checked next can only come from Load reading
		// the prefs.
		Settings.Instance.Reset();
		Settings.Instance.Load();
		Assert.Equal(12, Settings.Instance.Global.MusicVolume);
		Assert.True(Settings.Instance.Global.FirstLevelPlayed);
		Assert.Equal(new[] { TipMenu.Tip.CutPowerLine }, Settings.Instance.ShownTips);
		Settings.Instance.Reset();
		Settings.Instance.Save();
	}

	[Fact]
	public void BrokenSettingsFallBackToTheDefaults()
	{
		// JSON with none of the known fields: Load gives the default, 70 for music, not the 3 in
		// memory.
		PlayerPrefs.SetString("settings", "{\"Other\":1}");
		Settings.Instance.Global.MusicVolume = 3;
		Settings.Instance.Load();
		Assert.Equal(70, Settings.Instance.Global.MusicVolume);
	}

	[Fact]
	public void StatisticsSavedBeforeAStatExistedOrCutShortStillLoadAndSaveAgain()
	{
		Statistics.Instance.Save();
		string before = PlayerPrefs.GetString("statistics");
		// a save from before most stats and victim types were counted
		PlayerPrefs.SetString("statistics", "{\"count_stats\":{\"light_count\":3},\"kill_stats\":{\"Jock_kill\":1},\"level_scores\":[]}");
		Statistics.Instance.Load();
		// Each raise is saved at once, as the string read next shows: the unknown count key is
		// added, the Jock kills go from 1 to 2, and the old light count is kept.
		Statistics.Instance.IncreaseCountProgress("nowhere_count", 1, 30, Achievements.appear_infront_victims);
		Statistics.Instance.IncreaseKillProgress(Victim.VictimType.Jock);
		string saved = PlayerPrefs.GetString("statistics");
		Assert.Contains("\"light_count\":3", saved);
		Assert.Contains("\"Jock_kill\":2", saved);

		// a save cut short is left aside, and the next save writes the statistics whole again
		PlayerPrefs.SetString("statistics", saved.Substring(0, saved.Length / 2));
		Statistics.Instance.Load();
		Statistics.Instance.Save();
		Assert.Equal(saved, PlayerPrefs.GetString("statistics"));
		PlayerPrefs.SetString("statistics", before);
		Statistics.Instance.Load();
	}
}
