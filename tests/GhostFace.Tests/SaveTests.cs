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
		PlayerPrefs.SetString("settings", "{\"Other\":1}");
		Settings.Instance.Global.MusicVolume = 3;
		Settings.Instance.Load();
		Assert.Equal(70, Settings.Instance.Global.MusicVolume);
	}
}
