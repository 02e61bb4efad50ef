/*
 * Turns the running score into a medal and saves the level's result. Start reads this level's
 * saved record and announces the medal thresholds, the saved best score and whether the donut was
 * already found. Each Player score update re-announces the current medal. Player's finish screen
 * or UIManager.onFinish then writes the record through SaveResult. The record is taken from
 * SaveManager's live list, so the saved list changes in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class Medals : MonoBehaviour {

	public delegate void GiveMedal(string medalName, int score);
	public static event GiveMedal giveMedal;

	public delegate void OnGiveScores(int platinum, int gold, int silver, int bronze);
	public static event OnGiveScores onGiveScores;

	public delegate void UpdateScore(int highScore);
	public static event UpdateScore updateScore;

	public delegate void OnDonutInit(bool hasDonut);
	public static event OnDonutInit onDonutInit;

	public int level;
	public int platinumScore;
	public int goldScore;
	public int silverScore;
	public int bronzeScore;

	List<GeneralProperties> levels;
	int score;
	bool gotDonut;

	void OnEnable () {
		Player.onScore += HandleonScore;
		Player.onDonutGet += HandleonDonutGet;
		Player.onFinishScreen += HandleonFinishScreen;
		UIManager.onFinish += SaveResult;
	}

	void OnDisable () {
		Player.onScore -= HandleonScore;
		Player.onDonutGet -= HandleonDonutGet;
		Player.onFinishScreen -= HandleonFinishScreen;
		UIManager.onFinish -= SaveResult;
	}

	void Start () {
		levels = GameObject.FindWithTag("SaveManager").GetComponent<SaveManager>().GetList();
		GeneralProperties record = levels[level];

		if (onGiveScores != null) onGiveScores(platinumScore, goldScore, silverScore, bronzeScore);
		if (updateScore != null) updateScore(record.score);
		if (onDonutInit != null) onDonutInit(record.hasDonut == 1);
	}

	void HandleonScore (int total) {
		score = total;
		if (giveMedal != null) giveMedal(MedalName(), score);
	}

	void HandleonDonutGet () {
		gotDonut = true;
	}

	/// <summary>
	/// isBoss is not used: the boss ending and the door ending save the same way.
	/// </summary>
	void HandleonFinishScreen (bool isBoss) {
		SaveResult();
	}

	/// <summary>
	/// Thresholds are checked from the highest down, so they must be in descending order. For
	/// example, with platinum 5000, gold 3000 and silver 1000, a score of 3200 gives "gold".
	/// </summary>
	string MedalName () {
		if (score >= platinumScore) return "platinum";
		if (score >= goldScore) return "gold";
		if (score >= silverScore) return "silver";
		if (score >= bronzeScore) return "bronze";
		return "noMedal";
	}

	// Keeps the better result in the level's record and unlocks the next level.
	void SaveResult () {
		GeneralProperties record = levels[level];
		if (score > record.score) {
			string medal = MedalName();
			record.score = score;
			// Stored capitalised: "gold" becomes "Gold", and "noMedal" becomes "None".
			record.medalName = medal == "noMedal" ? "None" : char.ToUpper(medal[0]) + medal.Substring(1);
		}
		// The donut and the unlock of the next level are saved even when the score did not beat
		// the record. The last level has no next level to unlock.
		if (gotDonut) record.hasDonut = 1;
		if (level + 1 < levels.Count) levels[level + 1].isUnlocked = 1;
		SaveLoad.SaveJson(levels, SaveLoad.Options.Levels);
	}
}
