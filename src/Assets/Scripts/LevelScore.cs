/*
 * Holds one level's progress (unlocked, finished, high score, stars) and derives the star count
 * from the score thresholds passed to the constructor. Only those four progress fields go through
 * the LitJson writer and reader; the leaderboard id, achievement, thresholds and par time always
 * come from the constructor.
 */
using System;
using LitJson;

public class LevelScore {
	public Boolean finished = false;
	public Boolean unlocked = false;
	public int score = 0;
	public int stars = 0;

	private string leaderboardId;
	private Achievements achievementId;

	public int[] starScores;		//for unlocking next level
	
	public float parTime;

	public LevelScore(string leaderboardId, Achievements achievementId, Boolean unlocked, int[] scoreArray, float parTime) {
		this.leaderboardId = leaderboardId;
		this.achievementId = achievementId;
		this.unlocked = unlocked;
		this.starScores = scoreArray;
		this.parTime = parTime;
	}

	/// <summary>
	/// The loop assumes starScores has at least three entries. With thresholds {100, 200, 300} and
	/// score 250, the first two pass, so newStars is 2. Stars only ever rise, so a worse later
	/// score keeps the earlier rating.
	/// </summary>
	public void CheckStars() {
		int newStars = 0;

		for (int i = 0; i < 3; i++) {
			if (score >= starScores[i]) {
				newStars = i + 1;
			}
		}
		//update stars if higher than original or 0 stars
		if (newStars > stars) {
			stars = newStars;
		}

		//unlock achievement if top score
		if ((stars > 2) && ((int)achievementId > 0)) {
			Statistics.Instance.UnlockAchievement(achievementId);
		}
	}

	public string LeaderBoardId {
		get {
			return leaderboardId;
		}
	}

	/// <summary>
	/// The index is clamped into the array's range. For example, level 5 with three thresholds
	/// reads starScores[2], and a negative level reads starScores[0].
	/// </summary>
	public int NeededUnlockScore(int level) {
		//for displaying how many points you need to get for unlocking a level on the levelselect screen
		return starScores[UnityEngine.Mathf.Clamp(level, 0, starScores.Length - 1)];
	}
	
	public void SaveToJson(ref JsonWriter writer) {
		writer.WriteObjectStart();
		writer.WritePropertyName("unlocked"); writer.Write(this.unlocked);
		writer.WritePropertyName("finished"); writer.Write(this.finished);
		writer.WritePropertyName("highscore"); writer.Write(this.score);
		writer.WritePropertyName("stars"); writer.Write(this.stars);
		writer.WriteObjectEnd();
	}

	/// <summary>
	/// The keys must match the names written by SaveToJson. The explicit casts expect each key to
	/// be present and to have the matching JSON type.
	/// </summary>
	public void LoadFromJson(JsonData data) {
		this.unlocked = (Boolean) data["unlocked"];
		this.finished = (Boolean) data["finished"];
		this.score = (int) data["highscore"];
		this.stars = (int) data["stars"];
	}
}
