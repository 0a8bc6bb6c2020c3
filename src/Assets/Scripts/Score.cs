/*
 * Scores a level's kills and end-of-level achievements. ScoreVictimKilled updates the kill
 * counters and lists, builds a ScoreEventEntry from a base score plus kill-style bonuses, and
 * multiplies it by the running multiplier. It adds the result to totalScore and replaces the
 * on-screen ScoreEvent with it. ScoreEndOfLevel adds the level-wide bonuses at a multiplier of 1.
 * Start must run first, because it creates the lists and calls StartNewLevel, whose victim
 * snapshot the "last victim" and "still alive" checks read. Update and Draw only advance and draw
 * the head of the display queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Score : MonoBehaviour 
{
	/// <summary>
	/// Snapshot of every Victim found when StartNewLevel ran; victims that appear later are not
	/// seen by the checks that walk it.
	/// </summary>
	Object[] startVictims;
	/// <summary>
	/// Both lists are in kill order and already hold the current victim when the bonus checks run;
	/// this one leaves out cops, the other holds every kill.
	/// </summary>
	List<Victim> victimsKilledIgnoringCops;
	List<Victim> victimsKilledIncludingCops;
	
	/// <summary>
	/// Any non-cop kill resets this streak to zero in UpdateStatistics.
	/// </summary>
	int numCopsInARow;
	int numCopsKilled;
	
	int numMalesKilled;
	int numFemalesKilled;
	
	/// <summary>
	/// StartNewLevel adds to these counts without clearing them first.
	/// </summary>
	int numMalesInLevel;
	int numFemalesInLevel;

	int totalScore;
	
	/// <summary>
	/// Seconds since the previous kill, grown by Update and zeroed at the end of ScoreVictimKilled.
	/// </summary>
	float timeSinceLastKill;
	
	int numTimesGhostFaceShotAt;

	List<ScoreEvent> scoreEvents;
	
	/// <summary>
	/// Starts at 1, rises by one after each non-cop kill, and DecrementScoreMultiplier never takes
	/// it below 1.
	/// </summary>
	int scoreMultiplier;
	
	/// <summary>
	/// Any failed QTE since Start removes the KnifeSkills end-of-level bonus.
	/// </summary>
	int numFailedQTE;


	public void DecrementScoreMultiplier()
	{
		if(scoreMultiplier > 1)	
		{
			scoreMultiplier--;
		}
	}
	
	public void FailedQTEEvent()
	{
		numFailedQTE++;	
	}
	
	public int ScoreMultiplier {
			get { return scoreMultiplier; }
	}
	
	public int TotalScore {
			get { return totalScore; }
	}
		
	/// <summary>
	/// Value type, so each entry added to a bonus list is its own copy.
	/// </summary>
	public struct ScoreEntry
	{
		public int score;
		public string text;
	}
	
	/// <summary>
	/// One scored event: a kill, or the end-of-level summary. It keeps the multiplier it was
	/// created with.
	/// </summary>
	public class ScoreEventEntry
	{
		public int multiplier;
		public ScoreEntry eventScore;
		public Victim.VictimType victimType;
		public List<ScoreEntry> bonusScores;
		
		public ScoreEventEntry(int multiplier)
		{
			this.multiplier = multiplier;
			// End-of-level entries never call SetEventScore, so they keep None and an event score
			// of 0.
			this.victimType = Victim.VictimType.None;
			this.bonusScores = new List<ScoreEntry>();
		}
		
		public void SetEventScore(int score, string text, Victim.VictimType victim)
		{
			this.eventScore.score = score;
			this.eventScore.text = text;
			this.victimType = victim;
		}
		
		public void AddBonusScore(int score, string title)
		{
			ScoreEntry entry;
			entry.score = score;
			entry.text = title;
			bonusScores.Add(entry);
			// Every bonus line counts toward the style-bonus statistic, including end-of-level
			// ones and a time bonus of 0.
			Statistics.Instance.IncreaseCountProgress("style_kill_bonus", 1, 10, Achievements.ten_killstyle_bonus);
		}
		
		public void AddBonusScore(int killStyleID)
		{
			// The score and title come from the kill-style table, looked up by the given ID.
			KillStyleInfo info = KillStyleInfo.GetKillStyleOnId(killStyleID);
			ScoreEntry entry;
			entry.score = info.score;
			entry.text = info.GetTitle();
			bonusScores.Add(entry);
			Statistics.Instance.IncreaseCountProgress("style_kill_bonus", 1, 10, Achievements.ten_killstyle_bonus);
		}
		
		/// <summary>
		/// Sums the bonuses, adds the event score and applies the stored multiplier: event 100 with
		/// bonuses 200 and 50 at multiplier 3 gives (100 + 250) * 3 = 1050.
		/// </summary>
		public int TotalScore()
		{
			int bonusScore = 0;
			foreach(ScoreEntry scoreEntry in this.bonusScores)
				{
					bonusScore += scoreEntry.score;
				}
			
			return (this.eventScore.score + bonusScore) * multiplier;
		}
	}
	
	/// <summary>
	/// History of every entry, both kills and end-of-level summaries, in the order they were
	/// scored.
	/// </summary>
	public List<ScoreEventEntry> ScoreEntries;
	/// <summary>
	/// Every bonus method writes to this field, so it must be replaced with a fresh entry before
	/// they run.
	/// </summary>
	ScoreEventEntry currentEntry;
	
	void Start () 
	{
		victimsKilledIgnoringCops = new List<Victim>();
		victimsKilledIncludingCops = new List<Victim>();
			
		numCopsInARow = 0;
		numCopsKilled = 0;
		numFemalesKilled = 0;
		numMalesKilled = 0;
		// Starts large so the first kill of a level earns neither speed bonus.
		timeSinceLastKill = 100000;
		numTimesGhostFaceShotAt = 0;
		totalScore = 0;
		scoreMultiplier = 1;
		numFailedQTE = 0;
		
		scoreEvents = new List<ScoreEvent>();
		ScoreEntries = new List<ScoreEventEntry>();
		// Runs after the lists exist, because it fills startVictims and the gender totals.
		StartNewLevel();
	}
	
	void Update()
	{
		timeSinceLastKill += Time.deltaTime;
		
		// Only the head is advanced. It is removed once it reports not visible, and Draw then has
		// nothing to show.
		if(scoreEvents.Count > 0)
		{
			scoreEvents[0].Update(Time.deltaTime);
			if(!scoreEvents[0].Visible)
			{
			    scoreEvents.RemoveAt(0);
			}
		}
	}

	public void IncrementNumTimesGhostFaceShotAt()
	{
		numTimesGhostFaceShotAt++;
	}
	
	public void Draw()
	{
		if(scoreEvents.Count > 0)
		{
			scoreEvents[0].Draw();
		}
	}
	
	public bool ShowingEvents()
	{
		// True until the current score event stops being visible or is cleared.
		return (scoreEvents.Count > 0);
	}
	
	public void ClearAllEvents()
	{
		scoreEvents.Clear();
	}
	
	public void StartNewLevel()
	{
		startVictims = FindObjectsOfType(typeof(Victim));
		
		// Victims that are neither a boy type nor a girl type, such as cops, count toward neither
		// total.
		foreach(Victim victim in startVictims)	
		{
			if(IsVictimABoy(victim))
			{
				numMalesInLevel++;
			}
			else if(IsVictimAGirl(victim))
			{
				numFemalesInLevel++;
			}
		}
	}
	
	/// <summary>
	/// Builds a summary entry at multiplier 1. Its bonus sum goes into totalScore without the
	/// running multiplier. The call order below is the order of the bonus lines.
	/// </summary>
	public void ScoreEndOfLevel()
	{
		currentEntry = new ScoreEventEntry(1);		
		
		ScoreLevel_TimeBonus();
		ScoreLevel_Undercover();
		ScoreLevel_ThreeInARoom();
		ScoreLevel_KnifeSkills();
		ScoreLevel_Untouchable();
		ScoreLevel_AllOverThePlace();
		ScoreLevel_BulletDodger();
	
		int bonusPoints = 0;
		
		foreach(ScoreEntry e in currentEntry.bonusScores)
		{
			bonusPoints += e.score;
		}
		
		totalScore += bonusPoints;
		ScoreEntries.Add(currentEntry);
	}
	
	private void ScoreLevel_TimeBonus()
	{
		// Both times are converted to milliseconds and the rate divided by 1000, which amounts to
		// TimeBonusValue per second under par; for example, 30 s under par gives 30 times
		// TimeBonusValue, floored.
		float time = GameStateManager.Instance.GameTime * 1000.0f;
		float parTime = Constants.LevelScores[GameStateManager.Instance.Level].parTime * 1000.0f;

		int score = Mathf.FloorToInt((parTime - time) * (Constants.TimeBonusValue / 1000.0f));
		
		// Finishing over par gives a negative value, so it is clamped to 0, but the line is still
		// added below.
		score = Mathf.Max(score, 0);
		
		currentEntry.AddBonusScore(score, Localization.GetString("SCORE_EndLevel_TimeBonus"));	
	}
	private void ScoreLevel_Undercover()
	{
		// Needs at least four non-cop kills and not a single cop killed.
		if(numCopsKilled == 0 && victimsKilledIgnoringCops.Count >= 4)
		{
			currentEntry.AddBonusScore(2000, Localization.GetString("SCORE_EndLevel_Undercover"));
		}
	}
	
	private void ScoreLevel_Untouchable()	
	{
		// One cop that has seen the killer cancels the bonus; a level with no cops always earns
		// it.
		Object[] copsInLevel = FindObjectsOfType(typeof(Cop));
		
		foreach(Cop c in copsInLevel)
		{
			if(c.GetVision().HasSeenGhostFace())				
			{
				return;
			}
		}
		
		currentEntry.AddBonusScore(2000, Localization.GetString("SCORE_EndLevel_Untouchable"));
	}
	
	private void ScoreLevel_AllOverThePlace()	
	{
		// Used as a set of room instance IDs that hold a dead victim at the time of the check;
		// five distinct rooms earn the bonus.
		Dictionary<int, bool> levelScoreDict = new Dictionary<int, bool>();
		Object[] victimsInLevel = FindObjectsOfType(typeof(Victim));
		
		foreach(Victim victim in victimsInLevel)
		{
			// Rooms already recorded are skipped before the death check, so each room is counted
			// at most once.
			if(victim.GetCurrentRoom() != null && !levelScoreDict.ContainsKey(victim.GetCurrentRoom().GetInstanceID()))
			{
				if(victim.GetFear().IsDead())
				{
					levelScoreDict.Add(victim.GetCurrentRoom().GetInstanceID(), true);	
				}
			}
		}
		
		if(levelScoreDict.Count >= 5)
		{
			currentEntry.AddBonusScore(1000,Localization.GetString("SCORE_EndLevel_AllOverThePlace"));
		}
	}
	
	private void ScoreLevel_BulletDodger()
	{
		if(numTimesGhostFaceShotAt >= 15)
		{
			currentEntry.AddBonusScore(1000, Localization.GetString("SCORE_EndLevel_BulletDodger"));
		}
	}
	
	private void ScoreLevel_ThreeInARoom()
	{
		// Counts dead victims per current room. The first room to reach three awards 500 and
		// returns, so the bonus is given at most once.
		Dictionary<int, int> levelScoreDict = new Dictionary<int, int>();
		Object[] victimsInLevel = FindObjectsOfType(typeof(Victim));
		
		foreach(Victim victim in victimsInLevel)
		{
			if(victim.GetFear().IsDead() && victim.GetCurrentRoom() != null)
			{
				if(levelScoreDict.ContainsKey(victim.GetCurrentRoom().GetInstanceID()))
				{
					levelScoreDict[victim.GetCurrentRoom().GetInstanceID()]++;
				}
				else
				{
					levelScoreDict[victim.GetCurrentRoom().GetInstanceID()] = 1;
				}	
				
				if(levelScoreDict[victim.GetCurrentRoom().GetInstanceID()] >= 3)
				{
					currentEntry.AddBonusScore(500,Localization.GetString("SCORE_EndLevel_ThreeInARoom"));
					return;
				}
			}
		}
	}
	
	private void ScoreLevel_KnifeSkills()
	{
		if(numFailedQTE == 0)
		{
			currentEntry.AddBonusScore(1000,Localization.GetString("SCORE_EndLevel_KnifeSkills"));
		}
	}		
	
	/// <summary>
	/// Runs before the event and bonus checks, so the kill lists and counters already include this
	/// victim when those checks read them.
	/// </summary>
	private void UpdateStatistics(Victim victim)
	{
		
		
		// A cop kill extends the streak and any other kill breaks it.
		if(victim.GetVictimType() == Victim.VictimType.Cop)
		{
			numCopsInARow++;
			numCopsKilled++;
		}
		else
		{
			numCopsInARow = 0;
		}
		
		if(IsVictimABoy(victim) && victim.GetVictimType() != Victim.VictimType.Cop)
		{
			numMalesKilled++;
		}
		
		if(IsVictimAGirl(victim))
		{
			numFemalesKilled++;	
		}
		
		victimsKilledIncludingCops.Add(victim);
		
		if(victim.GetVictimType() != Victim.VictimType.Cop)
		{
			victimsKilledIgnoringCops.Add(victim);	
		}
		
	}
	
	private bool IsVictimAGirl(Victim victim)
	{
		return victim.GetVictimType() == Victim.VictimType.Cheerleader	||
				victim.GetVictimType() == Victim.VictimType.FemaleArtStudent	||			
				victim.GetVictimType() == Victim.VictimType.FemaleNerd	||				
				victim.GetVictimType() == Victim.VictimType.Goth		||		
				victim.GetVictimType() == Victim.VictimType.PreppyGirl		||	
				victim.GetVictimType() == Victim.VictimType.Slut	;		
	}
	
	private bool IsVictimABoy(Victim victim)
	{
		return victim.GetVictimType() == Victim.VictimType.FilmBuff	||	
				victim.GetVictimType() == Victim.VictimType.Jock	||		
				victim.GetVictimType() == Victim.VictimType.MaleArtStudent	||			
				victim.GetVictimType() == Victim.VictimType.MaleNerd	||				
				victim.GetVictimType() == Victim.VictimType.Stoner	;
	}	
	
	/// <summary>
	/// Order matters. The entry takes the multiplier before this kill raises it, stats are updated,
	/// and then the base and bonus scores are added. For example, at multiplier 2 a kill worth 100
	/// with a 200 speed bonus adds 600, and the multiplier becomes 3.
	/// </summary>
	public void ScoreVictimKilled(Victim victim)
	{
		GameStateManager.Instance.HideMenu();
		currentEntry = new ScoreEventEntry(scoreMultiplier);
		
		UpdateStatistics(victim);
		
		ScoreEvent(victim);
		ScoreBonuses(victim);

		int bonusPoints = 0;
		
		foreach(ScoreEntry e in currentEntry.bonusScores)
		{
			bonusPoints += e.score;
		}

		// Same value as currentEntry.TotalScore(), because the entry was built with
		// scoreMultiplier.
		int thisScore = (currentEntry.eventScore.score+ bonusPoints) * scoreMultiplier;

		totalScore += thisScore;
		
		// Clearing first replaces any event still on screen, so only the latest kill is shown.
		scoreEvents.Clear();
		scoreEvents.Add(new ScoreEvent(currentEntry));
		// Reset only after the speed bonuses have read the gap since the previous kill.
		timeSinceLastKill = 0;
		
		// Cop kills score at the current multiplier but do not raise it.
		if(victim.GetVictimType() != Victim.VictimType.Cop)
		{
			scoreMultiplier++;
		}
		
		ScoreEntries.Add(currentEntry);
	}

	private void ScoreEvent(Victim victim)
	{
		Victim.VictimType victimType = victim.GetVictimType();
		
		if(victimType == Victim.VictimType.Cop)
		{
			currentEntry.SetEventScore(100, Localization.GetString("SCORE_CopKilled"), victimType);
		}
		else
		{
			// Every kill has a base of 100. The victim label key is "TEXT_" followed by the enum
			// name.
			currentEntry.SetEventScore(100, Localization.FormatString("SCORE_VictimKill", new object[] {Localization.FormatString("TEXT_" + victimType, new object[0])}), victimType);
		}	
	}
	
	/// <summary>
	/// True when no non-cop in the snapshot reports being alive; an empty snapshot also gives true.
	/// </summary>
	private bool IsLastVictimToBeKilled()
	{
		foreach(Victim v in startVictims)
		{		
			if(!v.GetFear().IsDead() && v.victimType != Victim.VictimType.Cop)
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// This call order is the order of the bonus lines in the entry and on screen.
	/// </summary>
	private void ScoreBonuses(Victim victim)
	{
		ScoreBonus_QuickKill(victim);
		ScoreBonus_LighteningFastKill(victim);
		ScoreBonus_BigManOnCampus(victim);
		ScoreBonus_VirginsCanDieNow(victim);
		ScoreBonus_Munchies(victim);
		ScoreBonus_LadiesMan(victim);
		ScoreBonus_Precautions(victim);
		ScoreBonus_LoveTriangle(victim);
		ScoreBonus_AMatchMadeInHell(victim);
		ScoreBonus_ArtHouse(victim);
		ScoreBonus_TheGuyNeverGetsTheGirl(victim);
		ScoreBonus_CopsInARow(victim);
		ScoreBonus_Revenge(victim);
		ScoreBonus_LackOfRespectForTheLaw(victim);
		ScoreBonus_LastInFirstOut(victim);
		ScoreBonus_FinalCut(victim);
		ScoreBonus_NotAClue(victim);
		ScoreBonus_Silence(victim);
		ScoreBonus_Detention(victim);
		ScoreBonus_JockShock(victim);
	}
	
	private void ScoreBonus_JockShock(Victim victim)
	{
		if(victim.GetVictimType() == Victim.VictimType.Cheerleader)
		{
			// Uses the snapshot to find a living jock whose current room collider is the same as
			// the cheerleader's.
			if(IsVictimTypeInRoomAndNotDead(Victim.VictimType.Jock, victim.GetCurrentRoom()))
			{
				currentEntry.AddBonusScore(10);
			}
		}
		else if(victim.GetVictimType() == Victim.VictimType.Jock && victim.GetCurrentRoom() != null)
		{
			Room room = victim.GetCurrentRoom().gameObject.GetComponent<Room>();
			
			if(room.roomName == "fitness room")
			{
				currentEntry.AddBonusScore(13);
			}
		}
	}
	
	private bool IsVictimTypeInRoomAndNotDead(Victim.VictimType victimType, Collider room)
	{
		foreach(Victim aVictim in startVictims)
		{
			if(aVictim.GetVictimType() == victimType && aVictim.GetCurrentRoom() == room && !aVictim.GetFear().IsDead())
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// A victim outside any room gets no location bonus.
	/// </summary>
	private void ScoreBonus_Detention(Victim victim)
	{
		if(victim.GetCurrentRoom() == null)
		{
			return;
		}
		
		Room room = victim.GetCurrentRoom().gameObject.GetComponent<Room>();
		
		// The else-if chain awards at most one location bonus, and the first matching room name
		// wins.
		if(room.roomName == "principal office")
		{
			currentEntry.AddBonusScore(19);
		}
		else if(room.roomName == "class room" && (victim.GetVictimType() == Victim.VictimType.MaleNerd || victim.GetVictimType() == Victim.VictimType.FemaleNerd))
		{
			currentEntry.AddBonusScore(11);
		}
		else if(room.roomName == "toilet" && victim.GetVictimType() == Victim.VictimType.PreppyGirl)
		{
			currentEntry.AddBonusScore(12);
		}
		else if(room.roomName == "cell block" && victim.GetVictimType() != Victim.VictimType.Cop)
		{
			currentEntry.AddBonusScore(28);
		}
		else if(room.roomName == "interview room" && victim.GetVictimType() != Victim.VictimType.Cop)
		{
			currentEntry.AddBonusScore(29);
		}
		else if(room.roomName == "snack counter")
		{
			currentEntry.AddBonusScore(30);
		}
	}
	
	
	
	private void ScoreBonus_Silence(Victim victim)
	{
		// Only non-cops who never screamed qualify.
		if(victim.GetNumTimesScreamed() == 0 && victim.GetVictimType() != Victim.VictimType.Cop)
		{
			currentEntry.AddBonusScore(20);
		}
	}
	
	private void ScoreBonus_NotAClue(Victim victim)
	{
		// A cop qualifies only if it never saw the killer and never bumped into it.
		if(!victim.GetVision().HasSeenGhostFace() && victim.GetVictimType() == Victim.VictimType.Cop && !victim.GetFear().HasEverBumpedIntoGhostFace)
		{
			currentEntry.AddBonusScore(15);
		}
	}
	
	private void ScoreBonus_FinalCut(Victim victim)
	{
		if(IsLastVictimToBeKilled())
		{
			currentEntry.AddBonusScore(21);
		}
	}
	
	private void ScoreBonus_Sneaky(Victim victim)
	{
		if(!victim.GetVision().HasSeenGhostFace())
		{
			currentEntry.AddBonusScore(100, Localization.GetString("SCORE_Bonus_Sneaky"));
		}
	}
	
	private void ScoreBonus_LastInFirstOut(Victim victim)
	{
		// A cop killed with time alive under 2.0.
		if(victim.GetVictimType() == Victim.VictimType.Cop && victim.GetTimeAlive() < 2.0f)
		{
			currentEntry.AddBonusScore(17);
		}
	}
	
	private void ScoreBonus_LackOfRespectForTheLaw(Victim victim)
	{
		// The flag limits the award to one, even with several living cops in the room. Unlike the
		// snapshot checks, this one looks up the victims present now.
		bool addedBonus = false;
		if(victim.GetVictimType() != Victim.VictimType.Cop)
		{
			Object[] victimsInLevel = FindObjectsOfType(typeof(Victim));
			
			foreach(Victim victimInLevel in victimsInLevel)
			{
				if(victimInLevel != victim && !victimInLevel.GetFear().IsDead() && victimInLevel.GetVictimType() == Victim.VictimType.Cop
					&& victim.GetCurrentRoom() == victimInLevel.GetCurrentRoom() && addedBonus == false)
				{					
					addedBonus = true;	
					currentEntry.AddBonusScore(18);
				}					
			}
		}
	}
	
	private void ScoreBonus_Revenge(Victim victim)
	{
		if(victim.GetVictimType() == Victim.VictimType.Cop)
		{
			// The cast relies on every victim typed Cop being a Cop component.
			if(((Cop)victim).GetNumTimesFiredGun() > 0)
			{
				currentEntry.AddBonusScore(16);
			}
		}
	}
	
	private void ScoreBonus_CopsInARow(Victim victim)
	{
		// Streaks of 2 to 7 cops score 50 each. A streak of 3 gives 150 and the localized word
		// repeated three times, space separated, with the trailing space removed. From 8 upward
		// there is no bonus.
		if(numCopsInARow >= 2 && numCopsInARow <= 7)
		{
			string title = string.Empty;
			
			for(int i = 0; i < numCopsInARow; i++)
			{
				title += Localization.GetString("SCORE_Bonus_CopsInARow") + " ";
			}
			
			currentEntry.AddBonusScore(numCopsInARow * 50, title.Substring(0, title.Length-1));
		}
	}
	
	private void ScoreBonus_TheGuyNeverGetsTheGirl(Victim victim)
	{
		// This and the previous non-cop kill must each be a Slut or MaleNerd, in either order, and
		// this must be the last non-cop kill. The code does not require the two types to differ.
		int numKills = victimsKilledIgnoringCops.Count;
		
		if(numKills >= 2)
		{
			if(victim.GetVictimType() == Victim.VictimType.Slut || victim.GetVictimType() == Victim.VictimType.MaleNerd)
			{
				if(IsLastVictimToBeKilled())
				{
					if(victimsKilledIgnoringCops[numKills-2].GetVictimType() == Victim.VictimType.Slut ||
						victimsKilledIgnoringCops[numKills-2].GetVictimType() == Victim.VictimType.MaleNerd)
					{
						currentEntry.AddBonusScore(8);
					}
				}
			}
		}
	}
	
	private void ScoreBonus_ArtHouse(Victim victim)
	{
		if(victim.GetVictimType() != Victim.VictimType.Cop)
		{
			// Reads the list that includes cops, so a cop killed in between breaks the pair; index
			// numKills-1 is the current victim.
			int numKills = victimsKilledIncludingCops.Count;
			
			if(numKills >= 2)
			{
				if(victimsKilledIncludingCops[numKills-1].GetVictimType() == Victim.VictimType.FemaleArtStudent && victimsKilledIncludingCops[numKills-2].GetVictimType() == Victim.VictimType.FilmBuff ||
					victimsKilledIncludingCops[numKills-1].GetVictimType() == Victim.VictimType.FilmBuff && victimsKilledIncludingCops[numKills-2].GetVictimType() == Victim.VictimType.FemaleArtStudent)
				{
					currentEntry.AddBonusScore(6);
				}
			}
			
		}
	}
	
	private void ScoreBonus_AMatchMadeInHell(Victim victim)
	{
		if(victim.GetVictimType() != Victim.VictimType.Cop)
		{
			int numKills = victimsKilledIncludingCops.Count;
			
			if(numKills >= 2)
			{
				if(victimsKilledIncludingCops[numKills-1].GetVictimType() == Victim.VictimType.Goth && victimsKilledIncludingCops[numKills-2].GetVictimType() == Victim.VictimType.MaleArtStudent ||
					victimsKilledIncludingCops[numKills-1].GetVictimType() == Victim.VictimType.MaleArtStudent && victimsKilledIncludingCops[numKills-2].GetVictimType() == Victim.VictimType.Goth)
				{
					currentEntry.AddBonusScore(7);
				}
			}
		}
	}
	
	private void ScoreBonus_LoveTriangle(Victim victim)
	{
		// A Slut kill while at least one Cheerleader and one Jock from the snapshot are still
		// alive.
		if(victim.GetVictimType() == Victim.VictimType.Slut && IsVictimStillAlive(Victim.VictimType.Cheerleader) && IsVictimStillAlive(Victim.VictimType.Jock))
		{
			currentEntry.AddBonusScore(5);
		}
	}
	
	private bool IsVictimStillAlive(Victim.VictimType victimType)
	{
		foreach(Victim aVictim in startVictims)
		{
			if(!aVictim.GetFear().IsDead() && aVictim.GetVictimType() == victimType)
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void ScoreBonus_Precautions(Victim victim)
	{
		// The count is already 1 after UpdateStatistics, so this means the FilmBuff is the first
		// non-cop kill.
		if(victim.GetVictimType() == Victim.VictimType.FilmBuff && victimsKilledIgnoringCops.Count == 1)
		{
			currentEntry.AddBonusScore(4);
		}
	}
	
	private void ScoreBonus_LadiesMan(Victim victim)
	{
		// Awarded on the male kill that brings the male count up to the level total while no
		// female has been killed.
		if(victim.GetVictimType() != Victim.VictimType.Cop && IsVictimABoy(victim) && numMalesKilled == numMalesInLevel && numFemalesKilled == 0)
		{
			currentEntry.AddBonusScore(3);	
		}
	}
	
	private void ScoreBonus_VirginsCanDieNow(Victim victim)
	{
		// Either nerd type must be the last non-cop victim.
		if(victim.GetVictimType() == Victim.VictimType.FemaleNerd || victim.GetVictimType() == Victim.VictimType.MaleNerd)
		{
			if(IsLastVictimToBeKilled())
			{
				currentEntry.AddBonusScore(2);
			}
		}
	}
	
	private void ScoreBonus_Munchies(Victim victim)
	{
		if(victim.GetVictimType() == Victim.VictimType.Stoner)
		{
			if(IsLastVictimToBeKilled())
			{
				currentEntry.AddBonusScore(9);
			}
		}
	}
	
	private void ScoreBonus_BigManOnCampus(Victim victim)
	{
		if(victim.GetVictimType() != Victim.VictimType.Cop)
		{
			int numKills = victimsKilledIncludingCops.Count;
		
			if(numKills >= 2)
			{
				// A Cheerleader and a Jock killed back to back, in either order, with no cop
				// between them.
				if((victimsKilledIncludingCops[numKills-1].GetVictimType() == Victim.VictimType.Cheerleader	&&  victimsKilledIncludingCops[numKills-2].GetVictimType() == Victim.VictimType.Jock) ||
					(victimsKilledIncludingCops[numKills-1].GetVictimType() == Victim.VictimType.Jock			&&  victimsKilledIncludingCops[numKills-2].GetVictimType() == Victim.VictimType.Cheerleader))
				{	
					currentEntry.AddBonusScore(1);
				}
			}

		}
	}
	
	private void ScoreBonus_InTheDark(Victim victim)
	{
		if(victim.IsCurrentRoomDark())
		{
			currentEntry.AddBonusScore(50, Localization.GetString("SCORE_Bonus_InTheDark"));
		}
	}
	
	private void ScoreBonus_QuickKill(Victim victim)
	{
		// Gaps from 3 up to but not including 5 seconds score 100; shorter gaps go to the
		// lightning bonus instead, so a kill earns at most one of the two.
		if(timeSinceLastKill >= 3.0f && timeSinceLastKill < 5.0f)
		{
			currentEntry.AddBonusScore(100, Localization.GetString("SCORE_Bonus_QuickKill"));
		}
	}
	
	private void ScoreBonus_LighteningFastKill(Victim victim)
	{
		// A gap under 3 seconds scores 200, which the very first kill never gets because of the
		// large starting value.
		if(timeSinceLastKill < 3.0f)
		{
			currentEntry.AddBonusScore(200, Localization.GetString("SCORE_Bonus_LighteningFastKill"));
		}		
	}
	
}
