/*
 * Each test plays level 1 through the Play helper: it calls Play.StartPlaying(1), feeds scripted
 * commands ("wait" seconds, "tap" and "drag" at screen points whose y grows downward), and then
 * checks the scene. The areas covered are the chase and slash QTE of a kill, the score entries,
 * bonuses and multiplier a kill adds, the ghost, play-dead and spectre powers with their HUD
 * icons, and the tutorial and skill tips. Settings.Instance and SlashVictimQTE's static flag
 * persist from one test to the next. Tests that change settings save them first and restore them
 * in finally blocks, and the QTE tests close any QTE there too.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Kills (chase, slash QTE, score events), special powers and tips, played through the level scene.
public class KillTests
{
	/// <summary>
	/// Titles of the bonuses on the newest score entry, which is the last kill or level-end
	/// scoring; Last throws if no entry exists yet.
	/// </summary>
	static IEnumerable<string> BonusTitles(Score score)
	{
		return score.ScoreEntries.Last().bonusScores.Select(b => b.text);
	}

	// A QTE left open by a failing test would hold GhostFace in the next ones.
	static void EndQTE()
	{
		// isActive is a private static field, so it survives into the next test. Reflection clears
		// it, and Game.UnPause is called because an open QTE holds Time.timeScale at 0, as the
		// first test checks.
		typeof(SlashVictimQTE).GetField("isActive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Game.UnPause();
	}

	static void MoveDeadVictim(Victim victim, Vector3 position)
	{
		// Marks the victim dead, sets its position directly, and runs 0.1 s of frames so the scene
		// sees it at the new place. The kill-style test uses this to score the jock in a room it
		// never walked to.
		victim.SetDead();
		victim.transform.position = position;
		Play.Do("wait 0.1");
	}

	[Fact]
	public void TappingAVictimChasesItAndTheAskedSwipeKillsIt()
	{
		// The flag is saved here and restored in finally, since every test shares
		// Settings.Instance.
		bool qteTipShown = Settings.Instance.Global.QteTipShown;
		Settings.Instance.Global.QteTipShown = false;	// the first QTE: one swipe to the right, shown by a hand, with no time limit
		try
		{
			Play.StartPlaying(1);
			Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
			// Play.TapAt turns a world point into a tap. The point is raised 1.6 units from the
			// nerd's position, onto its body.
			Play.Do(Play.TapAt(nerd.transform.position + new Vector3(0f, 1.6f, 0f)));
			Play.Do("wait 0.1");
			Assert.Equal("State_FollowTargetVictim", Play.GhostFace.GetStateName());
			Assert.Same(nerd, Play.GhostFace.GetTargetVictim());

			// Six seconds let GhostFace reach the nerd; the QTE then opens without further input.
			Play.Do("wait 6");
			Assert.True(SlashVictimQTE.IsActive());
			Assert.Equal(GameStateManager.GameState.KillVictimQTE, GameStateManager.Instance.CurrentState);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Play.Shows("QTE/DottedLine1"));
			Assert.True(Play.Shows("QTE/hand"));

			Play.Do("drag 316 341 642 351 0.3", "wait 1.5");	// along the dotted line
			// The asked swipe closes the QTE and puts timeScale back to 1, so the kill plays at
			// normal speed.
			Assert.False(SlashVictimQTE.IsActive());
			Assert.Equal(1f, Time.timeScale);
			Assert.True(nerd.GetFear().IsDead());
			Assert.True(nerd.animation.IsPlaying("Idle_Die"));
			Play.Do("wait 1");
			// After a further second the body is listed among the corpses of its room.
			Assert.Contains(nerd, RoomQueries.GetCorpsesInRoom(nerd.GetCurrentRoom()).Cast<Victim>());
			Assert.Equal(1, GameStateManager.Instance.VictimsKilled);
			Assert.True(Play.Shows("Male Nerd killed"));
			Assert.True(Play.Shows("2 victims left"));
			Assert.True(Play.Shows("Principal Office +50"));
			// The first kill is scored at multiplier 1 and raises it to 2. The level total equals
			// this one entry's total, so no earlier score is carried into the level.
			Assert.Equal(2, GameStateManager.Instance.Score.ScoreMultiplier);
			Assert.Equal(GameStateManager.Instance.Score.ScoreEntries.Last().TotalScore(), GameStateManager.Instance.Score.TotalScore);
			// Showing the QTE once sets the tip flag, so later QTEs come without the hand, as the
			// next test sees.
			Assert.True(Settings.Instance.Global.QteTipShown);
		}
		finally
		{
			Settings.Instance.Global.QteTipShown = qteTipShown;
			EndQTE();
		}
	}

	[Fact]
	public void AWrongSwipeLeftToTimeOutIsAMissAndGhostFaceFreezes()
	{
		bool qteTipShown = Settings.Instance.Global.QteTipShown;
		// With the tip counted as shown, the QTE has no hand and can run out of time.
		Settings.Instance.Global.QteTipShown = true;
		try
		{
			Play.StartPlaying(1);
			Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
			Play.Do(Play.TapAt(nerd.transform.position + new Vector3(0f, 1.6f, 0f)));
			Play.Do("wait 3");
			Assert.True(SlashVictimQTE.IsActive());
			Assert.False(Play.Shows("QTE/hand"));

			// A wrong swipe alone does not close the QTE; it stays open until its time runs out.
			Play.Do("drag 480 500 480 200 0.3");		// up, where one swipe left or right is asked
			Assert.True(SlashVictimQTE.IsActive());
			Play.Do("wait 2.5");
			// After 2.5 s more it has timed out: a miss, the nerd still alive and GhostFace
			// without a target.
			Assert.False(SlashVictimQTE.IsActive());
			Assert.True(Play.Shows("Missed!"));
			Assert.False(nerd.GetFear().IsDead());
			Assert.Null(Play.GhostFace.GetTargetVictim());

			// After the miss he stays put for at least a second after a floor tap. A second tap,
			// two seconds after the first, moves him.
			Vector3 frozenAt = Play.GhostFace.transform.position;
			Play.Do(Play.TapAt(new Vector3(1f, 0f, 2f)));
			Play.Do("wait 1");
			Assert.Equal(frozenAt, Play.GhostFace.transform.position);
			Play.Do("wait 1");
			Play.Do(Play.TapAt(new Vector3(1f, 0f, 2f)));
			Play.Do("wait 1");
			Assert.NotEqual(frozenAt, Play.GhostFace.transform.position);
		}
		finally
		{
			Settings.Instance.Global.QteTipShown = qteTipShown;
			EndQTE();
		}
	}

	// Feeds one swipe of the QTE with the frames, as SlashVictimQTE does.
	class SwipeDriver : MonoBehaviour
	{
		/// <summary>
		/// The swipe this driver steps each frame; SwipeDriver itself has no other state.
		/// </summary>
		internal QTESwipe swipe;

		void Update()
		{
			// Steps by a fixed 1/30 s per frame, not by Time.deltaTime, which Time scales by
			// timeScale and so is 0 while paused. A paused game therefore still runs the swipe's
			// clock.
			swipe.Update(1f / 30f);
		}
	}

	static QTESwipe Swipe(int number, QTESwipe.QTEFlipType flip, string drag)
	{
		// number picks the asked direction and flip mirrors it. From the cases below: 1 is
		// rightward (leftward when flipped horizontally), 2 is downward (upward when flipped
		// vertically), and 3 flipped both ways is left and down.
		QTESwipe swipe = new QTESwipe(Vector2.zero, number, 3f, flip);
		// From the next frame the driver steps the swipe. The first wait lets it start before the
		// drag, and the last lets it judge the drag.
		new GameObject("Swipe").AddComponent<SwipeDriver>().swipe = swipe;
		Play.Do("wait 0.1", drag, "wait 0.1");
		return swipe;
	}

	[Fact]
	public void ASwipeCountsInTheAskedDirectionBeforeItTimesOut()
	{
		Play.StartPlaying(1);
		// Vertical drift of 10 or 20 pixels over a 326-pixel drag still counts as rightward.
		Assert.True(Swipe(1, QTESwipe.QTEFlipType.None, "drag 316 341 642 351 0.3").GestureDone);				// right, a little down
		Assert.True(Swipe(1, QTESwipe.QTEFlipType.None, "drag 316 341 642 321 0.3").GestureDone);				// right, a little up
		Assert.False(Swipe(1, QTESwipe.QTEFlipType.None, "drag 642 341 316 341 0.3").GestureDone);				// left
		Assert.False(Swipe(1, QTESwipe.QTEFlipType.None, "drag 400 341 420 341 0.3").GestureDone);				// too short
		Assert.True(Swipe(1, QTESwipe.QTEFlipType.HorizontalFlip, "drag 642 341 316 341 0.3").GestureDone);		// left
		Assert.True(Swipe(2, QTESwipe.QTEFlipType.VerticalFlip, "drag 480 500 480 200 0.3").GestureDone);		// up
		Assert.False(Swipe(2, QTESwipe.QTEFlipType.None, "drag 480 500 480 200 0.3").GestureDone);				// down asked
		Assert.True(Swipe(3, QTESwipe.QTEFlipType.HorizontalVerticalFlip, "drag 600 200 360 440 0.3").GestureDone);	// left and down

		Game.Pause();
		// The drag slot holds only a wait, so this swipe can do nothing but time out. It has not
		// failed after the 2.5 s wait, but it has failed one second later.
		QTESwipe late = Swipe(1, QTESwipe.QTEFlipType.None, "wait 2.5");
		Assert.False(late.GestureFailed);
		Play.Do("wait 1");
		Assert.True(late.GestureFailed);		// real time: the paused game does not stop the clock
		Game.UnPause();
	}

	[Fact]
	public void AKillScoresItsEventAndBonusesTimesTheMultiplier()
	{
		Play.StartPlaying(1);
		Score score = GameStateManager.Instance.Score;

		// Play.Kill returns the score entry the kill made. Each non-cop kill raises the multiplier
		// by one: 2, 3 and then 4 below.
		Score.ScoreEventEntry first = Play.Kill(Play.VictimOfType(Victim.VictimType.MaleNerd));
		Assert.Equal(1, first.multiplier);
		Assert.Equal(first.TotalScore(), score.TotalScore);
		Assert.Equal(2, score.ScoreMultiplier);

		Play.Do("wait 1");
		Score.ScoreEventEntry second = Play.Kill(Play.VictimOfType(Victim.VictimType.Cheerleader));
		// The gap since the previous kill picks the bonus: after a 1 s wait it is Lightning Fast
		// Kill (200), and after a 3 s wait only Quick Kill (100).
		Assert.Contains(second.bonusScores, b => b.text == "Lightning Fast Kill" && b.score == 200);
		// The second kill is made at multiplier 2, the value the first left. An event score E with
		// bonuses summing to B therefore totals (E + B) * 2.
		Assert.Equal((second.eventScore.score + second.bonusScores.Sum(b => b.score)) * 2, second.TotalScore());
		Assert.Equal(first.TotalScore() + second.TotalScore(), score.TotalScore);
		Assert.Equal(3, score.ScoreMultiplier);

		Play.Do("wait 3");
		Score.ScoreEventEntry third = Play.Kill(Play.VictimOfType(Victim.VictimType.Jock));
		Assert.Contains(third.bonusScores, b => b.text == "Quick Kill" && b.score == 100);
		Assert.Equal(4, score.ScoreMultiplier);

		// cops: no multiplier for them, a bonus for each one killed in a row
		VictimSpawner spawner = (VictimSpawner)Object.FindObjectOfType(typeof(VictimSpawner));
		// Two cops are made from the spawner's prefab at points of their own. The 0.1 s wait lets
		// them start before they are killed.
		Victim cop1 = ((Transform)Object.Instantiate(spawner.copPrefab, new Vector3(6f, 0f, 1f), spawner.copPrefab.rotation)).GetComponent<Victim>();
		Victim cop2 = ((Transform)Object.Instantiate(spawner.copPrefab, new Vector3(7f, 0f, 3f), spawner.copPrefab.rotation)).GetComponent<Victim>();
		Play.Do("wait 0.1");
		// The first cop gets no Cop bonus and the second, killed right after, gets Cop Cop (100).
		// The multiplier stays 4 through both.
		Assert.DoesNotContain(Play.Kill(cop1).bonusScores, b => b.text.StartsWith("Cop"));
		Assert.Contains(Play.Kill(cop2).bonusScores, b => b.text == "Cop Cop" && b.score == 100);
		Assert.Equal(4, score.ScoreMultiplier);

		score.DecrementScoreMultiplier();		// what a missed QTE and the ghost power cost
		Assert.Equal(3, score.ScoreMultiplier);
	}

	[Fact]
	public void TheKillStyleFollowsTheVictimAndWhereItDies()
	{
		Play.StartPlaying(1);
		Score score = GameStateManager.Instance.Score;
		Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
		Victim cheerleader = Play.VictimOfType(Victim.VictimType.Cheerleader);
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);

		Play.Kill(nerd);										// in the principal office, unseen
		Assert.Contains("Principal Office", BonusTitles(score));
		Assert.DoesNotContain("Detention", BonusTitles(score));
		Assert.DoesNotContain("Sneaky", BonusTitles(score));	// a bonus the game leaves out

		// Jock Shock needs the jock alive in the cheerleader's room, so this checks that the level
		// still places them together.
		Assert.Same(jock.GetCurrentRoom(), cheerleader.GetCurrentRoom());
		Play.Kill(cheerleader);									// the jock still alive in her room
		Assert.Contains("Jock Shock", BonusTitles(score));

		Switch fitnessLamp = Play.Lamp("fitness room").GetComponentInChildren<Switch>();
		// GhostFace works the fitness-room lamp switch so that room is dark for the jock's kill.
		fitnessLamp.ToggleOnOff(Play.GhostFace.gameObject);
		MoveDeadVictim(jock, new Vector3(6f, 0f, 2f));		// into the dark fitness room
		Play.Kill(jock);
		Assert.Contains("Workout", BonusTitles(score));
		Assert.DoesNotContain("In the Dark", BonusTitles(score));	// left out too
		Assert.DoesNotContain("Jock Shock", BonusTitles(score));
	}

	[Fact]
	public void AVictimOutsideEveryRoomIsScoredAtItsKillAndAtTheLevelsEnd()
	{
		Play.StartPlaying(1);
		Score score = GameStateManager.Instance.Score;
		VictimSpawner spawner = (VictimSpawner)Object.FindObjectOfType(typeof(VictimSpawner));
		// a jock east of the floor plan, in no room
		Victim jock = ((Transform)Object.Instantiate(spawner.jockPrefab, new Vector3(12f, 0f, 0f), spawner.jockPrefab.rotation)).GetComponent<Victim>();
		Assert.Null(jock.GetCurrentRoom());
		// A kill outside every room still adds an entry, carrying the victim's type.
		jock.GetFear().SetDead();
		jock.ShowScore();
		Assert.Equal(Victim.VictimType.Jock, score.ScoreEntries.Last().victimType);

		// Level-end scoring adds the time bonus to the newest entry, under its localized title.
		score.ScoreEndOfLevel();
		Assert.Contains(Localization.GetString("SCORE_EndLevel_TimeBonus"), BonusTitles(score));
	}

	[Fact]
	public void TheGhostAndPlayDeadWidgetsChangeGhostFaceUntilTappedAgain()
	{
		Play.StartPlaying(1);
		Assert.True(Play.Shows("HUD/Skills/icon_Ghost"));

		// The HUD widgets are tapped at fixed screen points on y = 570: the ghost at x 65, the
		// spectre at 150 and play dead at 810.
		Play.Do("tap 65 570", "wait 1");
		Assert.True(Play.GhostFace.GetComponent<Visibility>().Invisible);
		// Invisibility halves the alpha of every renderer's material. r.material gives each
		// renderer its own material copy.
		Assert.All(Play.GhostFace.GetComponentsInChildren<Renderer>(), r => Assert.Equal(0.5f, r.material.color.a));
		Assert.True(Play.Shows("HUD/Skills/icon_Ghost_Green"));
		Assert.True(Play.Shows("Ghost: become hard to see for a short time."));
		Assert.Equal(Play.GhostFace.transform.position, new Vector3(0f, 0f, -3.5f));		// a tap on the HUD does not move him

		// A second tap ends the ghost at once: 0.2 s later every alpha is back to 1.
		Play.Do("tap 65 570", "wait 0.2");
		Assert.False(Play.GhostFace.GetComponent<Visibility>().Invisible);
		Assert.All(Play.GhostFace.GetComponentsInChildren<Renderer>(), r => Assert.Equal(1f, r.material.color.a));
		Assert.True(Play.Shows("HUD/Skills/icon_Ghost"));

		// playing dead: he lies down where he walked and does not walk on, and the other powers wait, until he gets up
		Play.Do(Play.TapAt(new Vector3(2f, 0f, -3f)));
		Play.Do("tap 810 570", "wait 0.5");
		Vector3 lying = Play.GhostFace.transform.position;
		Assert.NotEqual(new Vector3(0f, 0f, -3.5f), lying);
		Assert.True(Play.GhostFace.IsZombie);
		Assert.True(Play.GhostFace.animation.IsPlaying("Ghostface_Dead"));
		Assert.True(Play.Shows("HUD/Skills/icon_playDead_Green"));
		Assert.True(Play.Shows("HUD/Skills/icon_Sound_Gray"));
		// A floor tap while he lies is ignored: after a second he is still where he lay.
		Play.Do(Play.TapAt(new Vector3(1f, 0f, 2f)));
		Play.Do("wait 1");
		Assert.Equal(lying, Play.GhostFace.transform.position);

		// Tapping play dead again starts the get-up animation. Within 2 s he is no longer a zombie
		// and the spectre icon leaves grey.
		Play.Do("tap 810 570", "wait 0.1");
		Assert.True(Play.GhostFace.animation.IsPlaying("Ghostface_Gets_up"));
		Play.Do("wait 2");
		Assert.False(Play.GhostFace.IsZombie);
		Assert.True(Play.Shows("HUD/Skills/icon_Sound"));
		Play.Do(Play.TapAt(new Vector3(1f, 0f, 2f)));
		Play.Do("wait 1");
		Assert.NotEqual(lying, Play.GhostFace.transform.position);
	}

	[Fact]
	public void PowersCoolDownAsTheirWidgetsShow()
	{
		Play.StartPlaying(1);
		// the ghost has no cool-down, but waits while a living victim shares GhostFace's room
		Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
		// Placed 1.5 units beside GhostFace, the nerd shares his room and greys out the ghost
		// widget.
		nerd.transform.position = Play.GhostFace.transform.position + new Vector3(1.5f, 0f, 0f);
		Play.Do("wait 0.5");
		Assert.True(Play.Shows("HUD/Skills/icon_Ghost_Gray"));
		// A tap on the grey widget does not start the ghost.
		Play.Do("tap 65 570", "wait 0.2");
		Assert.False(SpecialPower_Ghost.Instance.IsActive());
		nerd.SetDead();
		// With the nerd dead, the three further taps toggle the ghost on, off and on again, so it
		// ends active.
		Play.Do("wait 0.2", "tap 65 570", "wait 0.2", "tap 65 570", "wait 0.2", "tap 65 570", "wait 0.2");
		Assert.True(SpecialPower_Ghost.Instance.IsActive());

		// the spectre: a creepy sound around GhostFace that a victim near him hears, active for its time,
		// then grey until its refresh time has passed
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);
		// The jock is placed 3 units from GhostFace, near enough to hear the spectre.
		jock.transform.position = Play.GhostFace.transform.position + new Vector3(-3f, 0f, 0f);
		Assert.True(Play.Shows("HUD/Skills/icon_Sound"));
		Play.Do("tap 150 570", "wait 0.1");
		// The exact type is compared, so the jock's hearing must hold a plain SoundSource.
		Assert.Equal(typeof(SoundSource), jock.GetHearing().GetSoundSource().GetType());
		// Timeline from the spectre tap: green (active) at 9.1 s, grey at 11.1 s, and still grey,
		// refusing a tap, at 49.2 s. It is ready again at 52.2 s, where a tap makes it active
		// anew.
		Play.Do("wait 9");
		Assert.True(Play.Shows("HUD/Skills/icon_Sound_Green"));
		Play.Do("wait 2");
		Assert.True(Play.Shows("HUD/Skills/icon_Sound_Gray"));
		Play.Do("wait 38", "tap 150 570", "wait 0.1");
		Assert.True(Play.Shows("HUD/Skills/icon_Sound_Gray"));
		Play.Do("wait 3");
		Assert.True(Play.Shows("HUD/Skills/icon_Sound"));
		Play.Do("tap 150 570", "wait 0.1");
		Assert.True(Play.Shows("HUD/Skills/icon_Sound_Green"));
	}

	[Fact]
	public void TheFirstLevelShowsTheTutorialTipsAndTheFirstCop()
	{
		bool firstLevelPlayed = Settings.Instance.Global.FirstLevelPlayed;
		List<TipMenu.Tip> shownTips = Settings.Instance.ShownTips;
		// Both settings are saved first and restored in finally, so the tutorial runs here without
		// changing the settings later tests see.
		Settings.Instance.Global.FirstLevelPlayed = false;
		Settings.Instance.ShownTips = new List<TipMenu.Tip>();
		try
		{
			Play.StartPlaying(1);
			// Six seconds into the first level the first tutorial tip is on screen and recorded.
			Play.Do("wait 6");
			Assert.True(Play.Shows("Tap the floor to walk."));
			Assert.Contains(TipMenu.Tip.TutorialTip1, Settings.Instance.ShownTips);

			VictimSpawner spawner = (VictimSpawner)Object.FindObjectOfType(typeof(VictimSpawner));
			spawner.SpawnACop();							// as a kill does: where GhostFace started, once he has left it
			// GhostFace is sent away from his start, so the spawned cop can appear there.
			Play.Do(Play.TapAt(new Vector3(0f, 0f, 1f)));
			// Runs the game until the CopSpawned tip is recorded, allowing at most 15 s.
			Assert.True(Play.RunUntil(() => Settings.Instance.ShownTips.Contains(TipMenu.Tip.CopSpawned), 15f));
			Assert.NotNull(Object.FindObjectOfType(typeof(Cop)));
			Play.Do("wait 1");
			// its arrival's tip gives way at once to the next: the cop, where GhostFace started, sees him
			Assert.True(Play.Shows("A cop has seen you. Get away."));
			// Reloading the settings shows the tips were saved: exactly these three, in the order
			// shown.
			Settings.Instance.Load();
			Assert.Equal(new[] { TipMenu.Tip.TutorialTip1, TipMenu.Tip.CopSpawned, TipMenu.Tip.CopSeesYou }, Settings.Instance.ShownTips);
		}
		finally
		{
			Settings.Instance.Global.FirstLevelPlayed = firstLevelPlayed;
			Settings.Instance.ShownTips = shownTips;
		}
	}

	[Fact]
	public void ATipIsShownOnceAfterTheFirstLevel()
	{
		bool firstLevelPlayed = Settings.Instance.Global.FirstLevelPlayed;
		List<TipMenu.Tip> shownTips = Settings.Instance.ShownTips;
		Settings.Instance.ShownTips = new List<TipMenu.Tip>();
		try
		{
			Settings.Instance.Global.FirstLevelPlayed = true;
			Play.StartPlaying(1);
			GameStateManager.Instance.ShowTip(TipMenu.Tip.SkillSpectre);
			Play.Do("wait 1");
			// A tip shows for a few seconds: on at 1 s, gone by 5 s.
			Assert.True(Play.Shows("Spectre: a creepy sound scares everyone nearby."));
			Play.Do("wait 4");
			Assert.False(Play.Shows("Spectre: a creepy sound scares everyone nearby."));
			// Asked again, the tip stays hidden because it is already recorded as shown.
			GameStateManager.Instance.ShowTip(TipMenu.Tip.SkillSpectre);
			Play.Do("wait 1");
			Assert.False(Play.Shows("Spectre: a creepy sound scares everyone nearby."));

			Assert.Equal(new[] { TipMenu.Tip.SkillSpectre }, Settings.Instance.ShownTips);
			// After a reload the list still holds this one tip, so it was saved and will not show
			// again.
			Settings.Instance.Load();
			Assert.Equal(new[] { TipMenu.Tip.SkillSpectre }, Settings.Instance.ShownTips);
		}
		finally
		{
			Settings.Instance.Global.FirstLevelPlayed = firstLevelPlayed;
			Settings.Instance.ShownTips = shownTips;
		}
	}
}
