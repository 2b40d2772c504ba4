/*
 * Each mode keeps three PlayerPrefs strings under a key made of a mode prefix and a field name,
 * and every Get/Set pair goes through Progress, which either writes or reads with a default.
 * Levels are stored as decimal text and parsed back; star grades are one '#'-joined string that is
 * split on read. The buttons and the Escape key call ButtonClicked, which records the chosen mode
 * in static fields before loading the game scene, so the choice outlives the scene change.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// The Maze_Selection_Scene's script (pick a mode, back to the menu) and each mode's progress in
/// PlayerPrefs: current and played level (from 1) and the star grades of its 100 levels.
/// </summary>
public class SelectionHandler : MonoBehaviour {

	#region CONSTANTS
	const int BUTTON_EASY = 1;
	const int BUTTON_MEDIUM = 2;
	const int BUTTON_HARD = 3;
	const int BUTTON_BACK = 4;
	const string EASY = "EASY_", MEDIUM = "MEDIUM_", HARD = "HARD_";
	const string CURRENT = "CURRENT_LEVEL", PLAYED = "PLAYED_LEVEL", STARS = "STAR_GRADE";
	#endregion

	public enum EMode { EEasy, EMedium, EHard }

	public static EMode mActive = EMode.EEasy;
	public static bool mIsPkgImportedStatic = false;
	public static bool mIsPlayedGame = false;

	/// <summary>
	/// Reads one progress entry of the mode aPrefix, or writes it when aValue is given. Levels
	/// default to "1"; star grades to 100 "0" entries, each ended by '#'.
	/// </summary>
	static string Progress(string aPrefix, string aField, string aValue = null)
	{
		if (aValue != null) {
			PlayerPrefs.SetString(aPrefix + aField, aValue);
			return aValue;
		}
		// The star default is "0#" 100 times; Split('#') on it gives 101 entries, 100 zeros and
		// one empty string after the last '#'.
		string lDefault = aField == STARS ? string.Concat(Enumerable.Repeat("0#", 100)) : "1";
		return PlayerPrefs.GetString(aPrefix + aField, lDefault);
	}

	#region progress
	/// <summary>
	/// int.Parse throws if the stored text is not a whole number; a missing key gives the default
	/// "1".
	/// </summary>
	public static int GetEasyCurrentLevel() { return int.Parse(Progress(EASY, CURRENT)); }
	public static void SetEasyCurrentLevel(int aLevel) { Progress(EASY, CURRENT, aLevel.ToString()); }
	public static int GetEasyPlayedLevel() { return int.Parse(Progress(EASY, PLAYED)); }
	public static void SetEasyPlayedLevel(int aLevel) { Progress(EASY, PLAYED, aLevel.ToString()); }
	public static string[] GetEasyStarGrade() { return Progress(EASY, STARS).Split('#'); }
	/// <summary>
	/// The string is stored as given, so callers must keep the '#'-ended form that the getter
	/// splits.
	/// </summary>
	public static void SetEasyStarGrade(string aGrade) { Progress(EASY, STARS, aGrade); }

	public static int GetMediumCurrentLevel() { return int.Parse(Progress(MEDIUM, CURRENT)); }
	public static void SetMediumCurrentLevel(int aLevel) { Progress(MEDIUM, CURRENT, aLevel.ToString()); }
	public static int GetMediumPlayedLevel() { return int.Parse(Progress(MEDIUM, PLAYED)); }
	public static void SetMediumPlayedLevel(int aLevel) { Progress(MEDIUM, PLAYED, aLevel.ToString()); }
	public static string[] GetMediumStarGrade() { return Progress(MEDIUM, STARS).Split('#'); }
	public static void SetMediumStarGrade(string aGrade) { Progress(MEDIUM, STARS, aGrade); }

	public static int GetHardCurrentLevel() { return int.Parse(Progress(HARD, CURRENT)); }
	public static void SetHardCurrentLevel(int aLevel) { Progress(HARD, CURRENT, aLevel.ToString()); }
	public static int GetHardPlayedLevel() { return int.Parse(Progress(HARD, PLAYED)); }
	public static void SetHardPlayedLevel(int aLevel) { Progress(HARD, PLAYED, aLevel.ToString()); }
	public static string[] GetHardStarGrade() { return Progress(HARD, STARS).Split('#'); }
	public static void SetHardStarGrade(string aGrade) { Progress(HARD, STARS, aGrade); }
	#endregion

	void Update()
	{
		// Unity reports Android's back button as KeyCode.Escape, so back also returns to the main
		// menu.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ButtonClicked(BUTTON_BACK);
		}
	}

	public void ButtonClicked(int aButtonId)
	{
		switch (aButtonId) {
		case BUTTON_EASY:
			PlayMode(EMode.EEasy);
			break;
		case BUTTON_MEDIUM:
			PlayMode(EMode.EMedium);
			break;
		case BUTTON_HARD:
			PlayMode(EMode.EHard);
			break;
		case BUTTON_BACK:
			Application.LoadLevel("Main_Menu_Scene");
			break;
		}
	}

	void PlayMode(EMode aMode)
	{
		// Both statics are set before the load, so they already hold when the next scene starts.
		mActive = aMode;
		mIsPlayedGame = true;
		Application.LoadLevel("Maze_Game_Scene");
	}
}
