/*
 * Runs level 1 through the start's commands and checks what the player sees and what the game
 * keeps: the loading tips, the HUD, GhostFace's moves, the lamps, the pause and game over menus,
 * and the end of level score and its saving. Every test begins with Play.Start or
 * Play.StartPlaying, which reset the player and load the scene. It then sends taps, drags and
 * waits through Play.Do and reads the last drawn frame. The fields read the statics as xunit
 * builds the instance for a test, and Dispose writes them back and saves. PlayToTheEnd comes
 * before WaitForTheScoreSummary, and any change to the star thresholds goes between the two.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The level's jobs through the start's level scene, from its loading screen on. The level changes
// game statics (settings, level scores, volumes, the pause): each test leaves them as it found them.
public class LevelTests : IDisposable
{
	readonly Settings.GlobalSettings settings = Settings.Instance.Global;
	/// <summary>
	/// A new list of the shown tips, so a test that adds to or replaces Settings.Instance.ShownTips
	/// leaves this one as it was.
	/// </summary>
	readonly List<TipMenu.Tip> shownTips = new List<TipMenu.Tip>(Settings.Instance.ShownTips);
	readonly float musicVolume = Constants.generalMusicVolume, fxVolume = Constants.generalFXVolume;
	/// <summary>
	/// The field is private and static in LoadingMenu, so it is reached by reflection; tip holds
	/// its value for this test.
	/// </summary>
	static readonly FieldInfo lastTip = typeof(LoadingMenu).GetField("lastTip", BindingFlags.NonPublic | BindingFlags.Static);
	readonly object tip = lastTip.GetValue(null);
	/// <summary>
	/// The array itself is kept; the threshold test assigns a new array, and Dispose puts this one
	/// back.
	/// </summary>
	readonly int[] thresholds = Constants.LevelScores[1].starScores;
	/// <summary>
	/// Each level is packed as four numbers: unlocked and finished as 1 or 0, then score and stars.
	/// Dispose unpacks them in that order onto the LevelScore under the same key.
	/// </summary>
	readonly Dictionary<int, int[]> levelScores = Constants.LevelScores.ToDictionary(l => l.Key,
		l => new[] { l.Value.unlocked ? 1 : 0, l.Value.finished ? 1 : 0, l.Value.score, l.Value.stars });

	public void Dispose()
	{
		// Some tests end in the pause menu, so the pause is lifted before anything else is put
		// back.
		Game.UnPause();
		lastTip.SetValue(null, tip);
		Settings.Instance.Global = settings;
		Settings.Instance.ShownTips = shownTips;
		// Saved so that the settings string in PlayerPrefs holds the restored values again, not a
		// volume a test dragged to 0.
		Settings.Instance.Save();
		Constants.generalMusicVolume = musicVolume;
		Constants.generalFXVolume = fxVolume;
		Constants.LevelScores[1].starScores = thresholds;
		foreach (KeyValuePair<int, int[]> l in levelScores)
		{
			LevelScore score = Constants.LevelScores[l.Key];
			score.unlocked = l.Value[0] == 1;
			score.finished = l.Value[1] == 1;
			score.score = l.Value[2];
			score.stars = l.Value[3];
		}
		// Saved only after every level is restored, so the saved statistics match what is in
		// memory.
		Statistics.Instance.Save();
	}

	static GameStateManager Manager { get { return GameStateManager.Instance; } }

	/// <summary>The rect of the first texture of that name drawn in the last frame.</summary>
	static Rect Drawn(string texture)
	{
		// First throws when nothing of that name was drawn, so a missing texture fails the test
		// here.
		return UnityPlayer.LastFrame.First(d => d.Kind == "texture" && d.Text == texture).Rect;
	}

	/// <summary>Level 1, with no score yet and level 2 locked, from its start until it has seen every victim killed.</summary>
	static void PlayToTheEnd()
	{
		// With score and stars at 0 and level 2 locked, what the summary shows and what it unlocks
		// come from this run alone, not from an earlier test.
		Constants.LevelScores[1].score = 0;
		Constants.LevelScores[1].stars = 0;
		Constants.LevelScores[2].unlocked = false;
		Play.StartPlaying();
		// The victims are copied into an array first, so the loop does not walk VictimList itself
		// while the kills go on.
		foreach (Victim victim in VictimSpawner.VictimList.ToArray())
			Play.Kill(victim);
		Play.Do("wait 0.1");
	}

	/// <summary>Runs the level complete menu until it has saved the score (its count-up done).</summary>
	static void WaitForTheScoreSummary()
	{
		Play.Do("wait 0.5");
		// The total is read once; while the menu counts up to it, the number drawn is lower, so
		// seeing it drawn marks the end of the count-up.
		int total = Manager.Score.TotalScore;
		// Polls every half second, at most 60 times (30 s), until the total is drawn and the lit
		// knives match the thresholds. With thresholds { 100, 200, 300 } and a total of 250, Stars
		// gives 2, so the loop waits for two lit knives.
		for (int i = 0; i < 60 && !(Play.Shows(total.ToString()) && Knives() == Stars(total)); i++)
			Play.Do("wait 0.5");
		Play.Do("wait 0.5");
	}

	static int Knives()
	{
		// Counts the lit knife textures in the last frame, for comparison with Stars.
		return UnityPlayer.LastFrame.Count(d => d.Text == "Menu/Knife_Active");
	}

	static int Stars(int score)
	{
		// The number of thresholds at or under the score: with { 100, 200, 300 }, a score of 200
		// gives 2 and a score of 99 gives 0.
		return Constants.LevelScores[1].starScores.Count(s => score >= s);
	}

	[Fact]
	public void TheLoadingTipsGiveWayToTheHudWithTheGamesNumbers()
	{
		lastTip.SetValue(null, 1);	// as a start straight into the level finds it
		Play.Start("level1");
		Play.Do("wait 0.5");
		Assert.True(Play.Shows(Localization.GetString("MENU_TapToStart")));
		Assert.True(Play.Shows(Localization.GetString("MENU_LoadingTip1")));
		// The first tap turns to the next tip rather than starting, so the level is still in
		// Intro.
		Play.Do("tap 480 320", "wait 0.5");
		Assert.True(Play.Shows(Localization.GetString("MENU_LoadingTip2")));
		Assert.Equal(GameStateManager.GameState.Intro, Manager.CurrentState);

		Play.Do("tap 480 320", "wait 2");
		Assert.Equal(GameStateManager.GameState.Play, Manager.CurrentState);
		Assert.False(Play.Shows(Localization.GetString("MENU_TapToStart")));
		Assert.True(Play.Shows(Localization.GetString("TEXT_HUD_Map")));
		// Minutes and two-digit seconds from GameTime, with the cast dropping the fraction: 7.8 s
		// of play reads " 00:07".
		Assert.True(Play.Shows(string.Format(" 00:{0:00}", (int)Manager.GameTime)));
		Assert.True(Play.Shows(Localization.GetString("TEXT_HUD_Victim") + "    /3"));
		Assert.Equal(3, Manager.VictimCount);

		// Play.Kill returns once the kill has its score entry; the wait after it lets the HUD draw
		// the new total.
		Play.Kill(VictimSpawner.VictimList[0]);
		Play.Do("wait 1");
		Assert.True(Manager.Score.TotalScore > 0);
		Assert.True(Play.Shows(Manager.Score.TotalScore.ToString()));
		// the victims killed, drawn beside the victims icon
		Assert.Equal("1", UnityPlayer.LastFrame.SkipWhile(d => d.Text != "Menu/HUD/texture_icon_victims").ElementAt(1).Text);
	}

	[Fact]
	public void ATapOnTheFloorWalksGhostFaceAroundTheWallsAndTheCameraAndMapFollow()
	{
		Play.StartPlaying();
		Play.Do("wait 3.5");	// the map the level opens with has closed
		Vector3 classRoom = new Vector3(-6f, 0f, 2f);	// behind the wall: the way is through two doorways
		Play.Do(Play.TapAt(classRoom), "tap 50 25", "wait 0.6");	// the map button right after: both taps act
		// The indicator's place is read right after the map opens, before the walk; the map tap
		// after the walk gives the place to compare.
		Rect startOnMap = Drawn("HUD/Map_Indicator");
		Play.Do("wait 11");
		Vector3 at = Play.GhostFace.transform.position;
		Assert.True((at - classRoom).magnitude < 0.5f, "GhostFace at " + at.x + "," + at.z);
		Assert.Equal("class room", Play.GhostFace.GetCurrentRoom().GetComponent<Room>().roomName);
		Vector3 camera = Camera.main.transform.position;
		// The camera follows him: it ends at a lower x than GhostFace and at a z above -5.
		Assert.True(camera.x < at.x && camera.z > -5f, "camera at " + camera.x + "," + camera.z);

		Play.Do("tap 50 25", "wait 0.5");
		Rect onMap = Drawn("HUD/Map_Indicator");
		// Both indicator coordinates must drop by more than 50 pixels, since the class room is at
		// a lower x and y on the map than the start.
		Assert.True(onMap.x < startOnMap.x - 50 && onMap.y < startOnMap.y - 50);
	}

	[Fact]
	public void GhostFaceWalksAfterAFingerNearHimAndRunsAfterOneFarAway()
	{
		Play.StartPlaying();
		Vector3 him = Camera.main.WorldToScreenPoint(Play.GhostFace.transform.position);
		// 80 pixels to his left counts as near, so he follows at walk speed; the 300 pixel finger
		// below makes him run.
		UnityPlayer.SetMouse(him.x - 80, him.y, true);
		UnityPlayer.Run(0.3f);
		Assert.True(Play.GhostFace.IsBeingDragged());
		Assert.Equal(Play.GhostFace.GetWalkSpeed(), Play.GhostFace.GetFollow().speed);

		Vector3 at = Play.GhostFace.transform.position;
		him = Camera.main.WorldToScreenPoint(at);
		UnityPlayer.SetMouse(him.x - 300, him.y, true);
		UnityPlayer.Run(0.8f);
		Assert.Equal(Play.GhostFace.GetRunSpeed(), Play.GhostFace.GetFollow().speed);
		Assert.True((Play.GhostFace.transform.position - at).magnitude > 1.2f);	// more than a walk covers in that time
		// Lifting the finger ends the drag; 0.2 s of frames lets the game see the release.
		UnityPlayer.SetMouse(him.x - 300, him.y, false);
		UnityPlayer.Run(0.2f);
		Assert.False(Play.GhostFace.IsBeingDragged());
	}

	[Fact]
	public void ATwoFingerDragPansTheCameraAndLeavesGhostFaceWhereHeIs()
	{
		Play.StartPlaying();
		Vector3 camera = Camera.main.transform.position, at = Play.GhostFace.transform.position;
		// Two fingers moved from 700,400 to 300,400 over half a second carry the camera more than
		// a unit towards higher x.
		Play.Do("pan 700 400 300 400 0.5");
		Assert.True(Camera.main.transform.position.x - camera.x > 1f, "camera at " + Camera.main.transform.position.x);
		Assert.True((Play.GhostFace.transform.position - at).magnitude < 0.1f);
	}

	[Fact]
	public void TappingASwitchSendsGhostFaceToTurnItsLampOffAndOn()
	{
		Play.StartPlaying();
		// The principal office switch at the opening camera's screen point; six seconds let him
		// walk there and use it.
		Play.Do("tap 610 126", "wait 6");
		Assert.True(Play.Lamp("principal office").IsOff);
		// Only that room's lamp goes off, and the corridor stays lit.
		Assert.True(Play.Lamp("corridor").IsOn);
		Assert.Equal("principal office", Play.GhostFace.GetCurrentRoom().GetComponent<Room>().roomName);

		// The switch's world point, turned into a tap for wherever the camera is now, turns the
		// lamp back on.
		Play.Do(Play.TapAt(new Vector3(1.5f, 1.2f, -1.55f)), "wait 2");
		Assert.True(Play.Lamp("principal office").IsOn);
	}

	[Fact]
	public void TappingThePowerLineCutsEveryLamp()
	{
		Play.StartPlaying();
		Play.Do("tap 807 304", "wait 0.5");
		PowerLine powerLine = (PowerLine)UnityEngine.Object.FindObjectOfType(typeof(PowerLine));
		Assert.True(powerLine.IsOff);
		// The lamp's name is the assert message, so a lamp left on is named in the failure.
		foreach (LampState lamp in UnityEngine.Object.FindObjectsOfType(typeof(LampState)))
			Assert.True(lamp.IsOff, lamp.name);
	}

	[Fact]
	public void PauseFreezesGameTimeAndGhostFaceUntilContinue()
	{
		Play.StartPlaying();
		// The first tap sends GhostFace off before the pause button is tapped, so the check that
		// he moves again after Continue means something.
		Play.Do("tap 453 251", "wait 0.5", "tap 880 25", "wait 0.1");
		Assert.Equal(GameStateManager.GameState.Paused, Manager.CurrentState);
		float time = Manager.GameTime;
		Vector3 at = Play.GhostFace.transform.position;
		Play.Do("wait 2");
		// Exact equality: while paused, GameTime does not grow by even a fraction.
		Assert.Equal(time, Manager.GameTime);
		Assert.Equal(at, Play.GhostFace.transform.position);
		Assert.True(Play.Shows(Localization.GetString("TEXT_HUD_Continue")));

		Play.Do("tap 628 584", "wait 1");
		Assert.Equal(GameStateManager.GameState.Play, Manager.CurrentState);
		// After one second of waiting, more than 0.9 s has been added: time runs again.
		Assert.True(Manager.GameTime > time + 0.9f);
		Assert.NotEqual(at, Play.GhostFace.transform.position);
	}

	[Fact]
	public void ThePauseMenuSavesTheMusicVolumeRestartsAndGoesBackToTheMenu()
	{
		Play.StartPlaying();
		Play.Do("key escape", "wait 1");
		Assert.Equal(GameStateManager.GameState.Paused, Manager.CurrentState);
		Rect knob = Drawn("Menu/Slider_Button_pink");
		// Drags the knob from its centre to x 250 at the same height, far enough that the volume
		// ends at 0; the invariant culture and the whole-pixel format keep the command the same in
		// any locale.
		Play.Do(string.Format(CultureInfo.InvariantCulture, "drag {0:0} {1:0} 250 {1:0} 0.5", knob.x + knob.width / 2, knob.y + knob.height / 2), "wait 0.5");
		Play.Do("tap 428 584", "wait 1");
		// Restart reloads the scene: the log shows level1 loaded twice, once by Play.Start and
		// once by the restart.
		Assert.Equal(2, Play.Log.Count(line => line == "loaded scene level1"));
		Assert.Equal(GameStateManager.GameState.Play, Manager.CurrentState);
		Assert.Equal(0, Settings.Instance.Global.MusicVolume);
		// The settings string in PlayerPrefs holds the new volume too, so it was saved and not
		// only kept in memory.
		Assert.Contains("\"MusicVolume\":0", PlayerPrefs.GetString("settings"));

		// Pause again, then the menu button leaves for the menu scene.
		Play.Do("tap 880 25", "wait 1", "tap 228 584", "wait 1");
		Assert.Equal("menu", Play.Scene);
	}

	[Fact]
	public void WhenGhostFaceDiesTheGameOverMenuRetriesOrLeavesForTheMenu()
	{
		Play.StartPlaying();
		Play.GhostFace.SetDead();
		Play.Do("wait 3");
		Assert.Equal(GameStateManager.GameState.GameOver, Manager.CurrentState);
		Assert.True(Play.Shows(Localization.GetString("TEXT_GameOverTitle")));
		// Retry reloads the scene, and the GhostFace found in the new scene is alive.
		Play.Do("tap 551 490", "wait 1");
		Assert.Equal(2, Play.Log.Count(line => line == "loaded scene level1"));
		Assert.Equal(GameStateManager.GameState.Play, Manager.CurrentState);
		Assert.False(Play.GhostFace.IsDead());

		Play.GhostFace.SetDead();
		Play.Do("wait 3", "tap 751 490", "wait 1");
		Assert.Equal("menu", Play.Scene);
	}

	[Fact]
	public void KillingEveryVictimShowsTheScoreSummaryAndTheSavedHighScoreIsReadBackAfterARestart()
	{
		PlayToTheEnd();
		Assert.Equal(GameStateManager.GameState.LevelDone, Manager.CurrentState);
		WaitForTheScoreSummary();

		int total = Manager.Score.TotalScore;
		Assert.True(Play.Shows(Localization.GetString("TEXT_ScoreSummary")));
		Assert.True(Play.Shows(Localization.GetString("SCORE_EndLevel_TimeBonus")));
		Assert.True(Play.Shows(total.ToString()));
		Assert.Equal(Stars(total), Knives());
		Assert.True(Play.Shows(Localization.GetString("BUTTON_Continue")));
		// The high score is submitted with the run's total while signed out, and at least one
		// achievement is unlocked; both show only in the log.
		Assert.Contains("OpenFeint: SubmitHighScore " + total + " 692366 (signed out)", Play.Log);
		Assert.Contains(Play.Log, line => line.StartsWith("OpenFeint: UnlockAchievement"));

		// the restart: nothing in memory, the game's own loading from the saved file
		foreach (LevelScore level in Constants.LevelScores.Values)
		{
			// Clearing every level in memory makes the checks below depend only on what Load reads
			// from the reloaded prefs.
			level.score = level.stars = 0;
			level.unlocked = level.finished = false;
		}
		PlayerPrefs.Reload();
		Statistics.Instance.Load();
		Assert.True(Statistics.Instance.IsLevelUnlocked(2));
		Play.Start("menu");
		Play.Do("wait 1", "tap 480 300", "wait 1");
		// At most five taps on the left arrow, stopping once level 1's title is drawn.
		for (int i = 0; i < 5 && !Play.Shows(Localization.GetString("TEXT_LevelTitle1")); i++)
			Play.Do("tap 43 317", "wait 1");	// it opens at the highest level unlocked
		// Level 1's page shows its saved high score, the run's total.
		Assert.True(Play.Shows(total.ToString()));
	}

	[Fact]
	public void TheEndOfLevelScoreAddsTheTimeLeftUnderParButNeverTakesAway()
	{
		Play.StartPlaying();
		// GameTime is set rather than waited out; ScoreEndOfLevel reads it.
		Manager.GameTime = 30f;
		Manager.Score.ScoreEndOfLevel();
		List<Score.ScoreEntry> bonuses = Manager.Score.ScoreEntries.Last().bonusScores;
		Assert.Equal(Localization.GetString("SCORE_EndLevel_TimeBonus"), bonuses[0].text);
		Assert.Equal((90 - 30) * 30, bonuses[0].score);	// par time 90 s, 30 points a second under it
		// Only the end of level entries have scored, so their sum is the whole total.
		Assert.Equal(bonuses.Sum(b => b.score), Manager.Score.TotalScore);

		int before = Manager.Score.TotalScore;
		// 120 s is 30 s over par, so the bonus is 0, not (90 - 120) * 30 = -900.
		Manager.GameTime = 120f;
		Manager.Score.ScoreEndOfLevel();
		bonuses = Manager.Score.ScoreEntries.Last().bonusScores;
		Assert.Equal(0, bonuses[0].score);
		// The second call adds to the total rather than replacing it.
		Assert.Equal(before + bonuses.Sum(b => b.score), Manager.Score.TotalScore);
	}

	[Fact]
	public void AScoreOnTheFirstThresholdEarnsAKnifeAndUnlocksTheNextLevelALowerOneDoesNot()
	{
		// Each round plays the level again from the start, with a fresh scene and level 2 locked
		// again.
		foreach (int under in new[] { 0, 1 })
		{
			PlayToTheEnd();
			// the level's thresholds moved to where its score is on the first one, or one point under it
			int total = Manager.Score.TotalScore;
			// Set after play ends but before the summary saves. With a total of 2000, { 2000,
			// 3000, 4000 } earns one knife and { 2001, 3000, 4000 } earns none.
			Constants.LevelScores[1].starScores = new[] { total + under, total + 1000, total + 2000 };
			WaitForTheScoreSummary();
			Assert.Equal(1 - under, Knives());
			// Level 2 unlocks, and Continue shows, only with that knife.
			Assert.Equal(under == 0, Statistics.Instance.IsLevelUnlocked(2));
			Assert.Equal(under == 0, Play.Shows(Localization.GetString("BUTTON_Continue")));
		}
	}
}
