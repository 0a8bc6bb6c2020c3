/*
 * Drives the menu scene through the start's commands and checks its screens: the splash into the
 * main menu, level select and its lock, the music volume, the credits, the victim info, and the
 * licence check that decides whether Start loads the level. One test runs Program.Main with the
 * console's input and output swapped for strings. Another builds a MenuManager outside any scene
 * to check Back on its first menu. Play.Start sets ValidApplication, so Start loads the level
 * unless the check has refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The start as a user runs it: the splash screens fade into the main menu, whose back key quits the game and ends the start.
	[Fact]
	public void TheStartFadesTheSplashIntoTheMenuAndEndsWhenTheBackKeyQuits()
	{
		Play.Start("menu");
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		// One command per line; the first show prints the splash frame, with the logo texture in
		// it.
		Console.SetIn(new StringReader("wait 0.3\nshow\nwait 3\nkey escape\nshow\n"));
		Console.SetOut(printed);
		// The console is given back in finally, so a failure in Main does not leave later tests
		// reading and writing strings.
		try
		{
			Program.Main();
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
		}
		Assert.Contains("texture \"Menu/texture_logo_scream\"", printed.ToString());
		Assert.DoesNotContain("label \"Play\"", printed.ToString());	// the last show is not read
		Assert.Equal("menu", Play.Scene);
		Assert.True(Play.Shows("Play"));
		Assert.Equal("Application.Quit", Play.Log.Last());
	}

	[Fact]
	public void TheMainMenuOpensLevelSelectAndOpenFeintAnswersSignedOut()
	{
		Play.Start("menu");
		Play.Do("wait 1", "tap 910 590", "wait 1");
		Assert.Contains(Play.Log, line => line.Contains("signed out"));
		Play.Do("tap 480 300", "wait 1");
		Assert.True(Play.Shows("Select Level"));
	}

	[Fact]
	public void TheMusicSliderSetsTheSavedVolumeAndResetRestoresIt()
	{
		Play.Start("menu");
		// Opens options and drags the music knob from 556 to 300; the end of the drag is volume 0.
		Play.Do("wait 1", "tap 480 400", "wait 1", "drag 556 423 300 423 0.5", "wait 0.5");
		Assert.Equal(0, Settings.Instance.Global.MusicVolume);
		// This button saves: the prefs hold 0 only after it.
		Play.Do("tap 255 600", "wait 1");
		Assert.Contains("\"MusicVolume\":0", PlayerPrefs.GetString("settings"));
		// Options again, reset, then save: the defaults, music 70 and effects 50, are written.
		Play.Do("tap 480 400", "wait 1", "tap 686 600", "wait 1", "tap 255 600", "wait 1");
		Assert.Contains("\"MusicVolume\":70,\"SoundFXVolume\":50", PlayerPrefs.GetString("settings"));
	}

	[Fact]
	public void CreditsScrollAndATapReturns()
	{
		Play.Start("menu");
		Play.Do("wait 1", "tap 480 610", "wait 1");
		Assert.True(Play.Shows("[CREDITS_Title1]"));
		Play.Do("tap 480 320", "wait 1");
		Assert.True(Play.Shows("Options"));
	}

	[Fact]
	public void LevelSelectShowsTheLockOfTheNextLevelAndGoesBack()
	{
		// With level 2 locked, level select shows the score it needs, 3000 here.
		Constants.LevelScores[2].unlocked = false;
		Play.Start("menu");
		Play.Do("wait 1", "tap 480 300", "wait 1");
		Assert.True(Play.Shows("Unlock next level at"));
		Assert.True(Play.Shows("3000"));
		Play.Do("tap 919 317", "wait 1");
		Assert.True(Play.Shows("Frat Party"));
		Assert.True(Play.Shows("Menu/Lock"));
		Play.Do("tap 43 317", "wait 1");
		Assert.True(Play.Shows("High School"));
	}

	[Fact]
	public void VictimInfoPagesThroughTheLevelsVictims()
	{
		Play.Start("menu");
		Play.Do("wait 1", "tap 480 300", "wait 1", "tap 303 580", "wait 1");
		Assert.True(Play.Shows("Cheerleader"));
		Assert.True(Play.Shows("1/3"));
		Play.Do("tap 919 317", "wait 1");
		Assert.True(Play.Shows("Jock"));
		Assert.True(Play.Shows("2/3"));
	}

	[Fact]
	public void StartLoadsTheLevelWhileTheLicenceCheckHasNotAnswered()
	{
		Play.Start("menu");
		Play.Do("wait 1", "tap 480 300", "wait 1", "tap 703 580", "wait 1");
		Assert.Equal("level1", Play.Scene);
	}

	[Fact]
	public void AfterTheLicenceIsRefusedStartStaysInTheMenu()
	{
		Play.Start("menu");
		// After 11 s of waiting the licence check has refused, and Start stays in the menu.
		Play.Do("wait 11", "tap 480 300", "wait 1", "tap 703 580", "wait 1");
		Assert.Contains("License is NOT valid", Play.Log);
		Assert.Equal("menu", Play.Scene);
	}

	// No level has a single victim: the first level gets one for this case.
	[Fact]
	public void VictimInfoOfALevelWithOneVictimShowsNoArrow()
	{
		// The list is kept and put back in finally, because Constants outlasts the test.
		List<Victim.VictimType> victims = Constants.LevelVictims[0].victimList;
		Constants.LevelVictims[0].victimList = new List<Victim.VictimType> { Victim.VictimType.Cheerleader };
		try
		{
			Play.Start("menu");
			Play.Do("wait 1", "tap 480 300", "wait 1", "tap 303 580", "wait 1");
			Assert.True(Play.Shows("1/1"));
			Assert.False(Play.Shows("Menu/Button_Next-Back"));
		}
		finally
		{
			Constants.LevelVictims[0].victimList = victims;
		}
	}

	// A menu manager of its own, with a page of one sprite.
	private class Pages : MenuManager
	{
	}

	private class Page : Menu
	{
		public Page(MenuManager manager) : base(manager)
		{
			AddWidget(new SpriteWidget("Menu/Lock"));
		}
	}

	[Fact]
	public void BackFromTheFirstMenuKeepsItShown()
	{
		Pages pages = new Pages();
		Page first = new Page(pages);
		pages.AddMenu("first", first);
		pages.GotoMenu("first");
		// Back with no menu before the first: after Update runs, the first is still active and
		// visible.
		pages.Back();
		pages.Update();
		Assert.Same(first, pages.ActiveMenu);
		Assert.True(first.Visible);
	}
}
