using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Class taking care of player statistics during the game.
/// </summary>
public sealed class Statistics {
	/// <summary>
	/// Built when the class is first touched; the constructor runs Load, so that first access
	/// already reads PlayerPrefs.
	/// </summary>
	private static readonly Statistics instance = new Statistics();
	public bool GhostFaceRuns; //Helper variable to check if ghostface does run in the current level
	
	private Dictionary<string, int> countMap = new Dictionary<string, int>();
	private Dictionary<string, int> killMap = new Dictionary<string, int>();
	
	/// <summary>
	/// Makes Save and Load skip, not queue, any call that arrives while one of them is running,
	/// including the Load run from the constructor.
	/// </summary>
	private bool fileAction = false; //Lock for save/load

	/// <summary>
	/// Accesses the singleton instance.
	/// </summary>
	public static Statistics Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Mandatory private constructor for singleton behaviour.
	/// </summary>
	private Statistics() 
	{
		Initialize();
	}
	
	/// <summary>
	/// Initializes all needed parameters.
	/// </summary>
	private void Initialize() 
	{		
		//Add all count stats
		countMap.Add("style_kill_bonus", 0);
		countMap.Add("light_count", 0);
		countMap.Add("bump_count", 0);
		countMap.Add("body_count", 0);
		countMap.Add("nowhere_count", 0);
		//Add all victim kill stats
		foreach (string killExpr in Enum.GetNames(typeof(Victim.VictimType))) {
			// None gets no seeded key, so it can never hold back the all-types achievement.
			if (killExpr == "None") continue;
			killMap.Add(killExpr + "_kill", 0);
		}
		
		//Finally load existing save data
		Load();
	}
	
	/// <summary>
	/// Resets the per-level state.
	/// </summary>
	public void StartLevel() 
	{
		GhostFaceRuns = false;	
	}
	
	/// <summary>
	/// Increases the progress of a count stat and checks for possible achievement unlock.
	/// </summary>
	/// <param 'id'>
	/// Entry ID of the countMap.
	/// </param>
	/// <param 'achievementId'>
	/// ID of the possible achievement.
	/// </param>
	/// <param 'progress'>
	/// Progress amount.
	/// </param>
	public void IncreaseCountProgress(string id, int progress, int limit, Achievements achievementId)
	{
		countMap[id] += progress;
		// Equality means the unlock fires only on the call whose sum lands exactly on limit; a
		// step that jumps past it, or later calls, never unlock.
		if (countMap[id] == limit) {
			UnlockAchievement(achievementId);
		}
		Save();
	}
	
	/// <summary>
	/// Increases the amount for a certain victim type and checks for possible elligible kill achievements.
	/// </summary>
	/// <param 'type'>
	/// The type of the killed victim.
	/// </param>
	public void IncreaseKillProgress(Victim.VictimType type) 
	{
		// Types without a seeded key, such as None, get one on their first kill.
		if (!killMap.ContainsKey(type.ToString() + "_kill")) killMap[type.ToString() + "_kill"] = 0;
		killMap[type.ToString() + "_kill"]++;
		CheckKillAchievements();
		Save();
	}
	
	/// <summary>
	/// Returns the level's score instance.
	/// </summary>
	/// <returns>
	/// The level score.
	/// </returns>
	/// <param 'level'>
	/// Level.
	/// </param>
	public LevelScore GetLevelScore(int level) {
		// Out-of-range levels map to the nearest bound: 0 becomes 1, MaxLevels + 1 becomes
		// MaxLevels.
		level = Mathf.Clamp(level, 1, Constants.MaxLevels);
		return Constants.LevelScores[level];
	}
	
	/// <summary>
	/// Unlocks an achievement.
	/// </summary>
	/// <param 'achievement'>
	/// Achievement ID.
	/// </param>
	public void UnlockAchievement(Achievements achievement) 
	{
		OpenFeint.UnlockAchievement(((int)achievement).ToString());
	}
	
	/// <summary>
	/// Sets a level's high score and checks for possible level unlocks and achievement unlocks.
	/// </summary>
	/// <param 'level'>
	/// The level.
	/// </param>
	/// <param 'score'>
	/// The reached score.
	/// </param>
	public void SetLevelHighScore(int level, int score) 
	{
		LevelScore levelScore = GetLevelScore(level);
		//Update score if reached is higher than highscore
		if (levelScore.score < score) {
			//Unlock improve achievement if the level was already done
			if (levelScore.finished) UnlockAchievement(Achievements.improve_score);
			//Update the score and submit it to OpenFeint
			levelScore.score = score;
			OpenFeint.SubmitHighScore(score, levelScore.LeaderBoardId);
		}
		//Set level as done if the score is high enough
		if (score >= GetLevelScore(level).NeededUnlockScore(0)) {
			levelScore.finished = true;
			// On the last level this clamps back to the same level, which just reruns the
			// all-unlocked check.
			Instance.UnlockLevel(level + 1);
		}
		//Eventually unlock a star
		levelScore.CheckStars();
		
		Save();
	}
	
	/// <summary>
	/// Gets the high score of the specified level.
	/// </summary>
	/// <returns>
	/// The high score.
	/// </returns>
	/// <param 'level'>
	/// Level.
	/// </param>
	public int GetLevelHighScore(int level) 
	{
		return GetLevelScore(level).score;
	}
	
	/// <summary>
	/// Checks if a certain level is already unlocked
	/// </summary>
	/// <returns>
	/// <c>true</c> if the level is unlocked, <c>false</c> otherwise.
	/// </returns>
	/// <param 'level'>
	/// Level ID.
	/// </param>
	public bool IsLevelUnlocked(int level) 
	{
		return GetLevelScore(level).unlocked;
	}
	
	/// <summary>
	/// Unlocks a certain level.
	/// </summary>
	/// <param 'level'>
	/// Level ID.
	/// </param>
	public void UnlockLevel(int level) 
	{
		//Set the level unlocked
		GetLevelScore(level).unlocked = true;
		
		//Check if all levels are now unlocked
		bool allUnlocked = true;
		//Also check if all levels reached 3 stars and eventually unlock achievement
		bool allStars = true;
		foreach (LevelScore levelScore in Constants.LevelScores.Values) {
			if (!levelScore.unlocked) allUnlocked = false;
			// Every level counts, locked ones included.
			if (levelScore.stars < 3) allStars = false;
		}
		//Unlock a possible level achievement
		if (allUnlocked) UnlockAchievement(Achievements.unlock_all_levels);
		if (allStars) UnlockAchievement(Achievements.highrating_all_levels);
	}
	
	/// <summary>
	/// Checks the kill achievements and eventually unlocks them.
	/// </summary>
	public void CheckKillAchievements() 
	{
		//Check if all types were killed
		bool allTypesKilled = true;
		foreach (KeyValuePair<string, int> actKill in killMap) {
			if (actKill.Key == "None_kill") continue; //Skip 'none' type
			if (actKill.Value < 1) {
				allTypesKilled = false;
				break;
			}
		}
		//Check for certain kill numbers
		if (allTypesKilled)
			UnlockAchievement(Achievements.kill_all_victimtypes);
		if (killMap[Victim.VictimType.Slut.ToString() + "_kill"] >= 5)
			UnlockAchievement(Achievements.kill_sluts);
		if (killMap[Victim.VictimType.Stoner.ToString() + "_kill"] >= 10)
			UnlockAchievement(Achievements.kill_stoners);
		if (killMap[Victim.VictimType.Goth.ToString() + "_kill"] >= 15)
			UnlockAchievement(Achievements.kill_goths);
	}
	
	/// <summary>
	/// Saves the current statistics to the player preferences.
	/// </summary>
	public void Save() 
	{
		if (fileAction) return;
		fileAction = true;
		
		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("count_stats");
		JsonMapper.ToJson(countMap, writer);
		writer.WritePropertyName("kill_stats");
		JsonMapper.ToJson(killMap, writer);
		//Write level scores array
		writer.WritePropertyName("level_scores");
		writer.WriteArrayStart();
		foreach (KeyValuePair<int, LevelScore> levelScore in Constants.LevelScores) {
			writer.WriteObjectStart();
				writer.WritePropertyName("ID");
				writer.Write(levelScore.Key);
				writer.WritePropertyName("properties");
				levelScore.Value.SaveToJson(ref writer);
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
		writer.WriteObjectEnd();
		// Load reads the whole state back from this same key.
		PlayerPrefs.SetString("statistics", writer.ToString());
		fileAction = false;
	}
	
	/// <summary>
	/// Loads the saved statistics from the player preferences.
	/// </summary>
	public void Load() 
	{	
		if (fileAction) return;
		fileAction = true;
		string saveData = PlayerPrefs.GetString("statistics");
		// No saved string means a first run: the defaults from Initialize stay.
		if (saveData.Length < 1) {
			fileAction = false;
			return;
		}
		
		try {
			JsonData data = JsonMapper.ToObject(saveData);
			//Load all stats over the defaults, keeping the keys the save data does not have yet
			foreach (KeyValuePair<string, int> stat in JsonMapper.ToObject<Dictionary<string, int>>(data["count_stats"].ToJson())) {
				countMap[stat.Key] = stat.Value;
			}
			foreach (KeyValuePair<string, int> stat in JsonMapper.ToObject<Dictionary<string, int>>(data["kill_stats"].ToJson())) {
				killMap[stat.Key] = stat.Value;
			}
			//Load level properties
			for (int i = 0; i < data["level_scores"].Count; i++) {
				JsonData levelScore = data["level_scores"][i];
				// IDs pass through the clamp, so an out-of-range ID overwrites the first or last
				// level.
				GetLevelScore((int)levelScore["ID"]).LoadFromJson(levelScore["properties"]);
			}
		} catch (Exception) {
			//Ignore errors caused by missing/corrupted save-date
		}
		fileAction = false;
	}
	
	public string TextFilePath {
		get {
			// Drops the last five characters of dataPath, then everything from the last '/' on.
			string gamePath = Application.dataPath.Substring(0, Application.dataPath.Length-5);
			gamePath = gamePath.Substring(0, gamePath.LastIndexOf('/'));
			return gamePath + "/Documents/statistics.txt";
		}
	}
}
