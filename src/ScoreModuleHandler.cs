/*
 * showScoreScreen runs a coroutine that fills the child LeaderBoardText: first a loading note,
 * then either an error text or one ranked line per score row, in the order the server sends them.
 * Awake keeps the dialog's GameObject so GetInstance can reach this script from any class.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The leaderboard dialog (on "LeaderBoardDialog"): lists a game's scores from the server, best first.
/// </summary>
public class ScoreModuleHandler : MonoBehaviour {

	const int BUTTON_CLOSE = 1;
	public const string SCORES_URL = "http://www.app-backend.example/app_content_v2/scores/get_scores.php?g=";
	public static GameObject mDialogLeaderBoard = null;

	void Awake()
	{
		mDialogLeaderBoard = gameObject;
	}

	public static ScoreModuleHandler GetInstance()
	{
		return mDialogLeaderBoard.GetComponent<ScoreModuleHandler>();
	}

	public void showScoreScreen(string aGameCode)
	{
		StartCoroutine(LoadScores(aGameCode));
	}

	IEnumerator LoadScores(string aGameCode)
	{
		Text lText = transform.Find("LeaderBoardText").GetComponent<Text>();
		lText.text = "Loading...";
		WWW lWww = new WWW(SCORES_URL + WWW.EscapeURL(aGameCode));
		yield return lWww;
		if (!string.IsNullOrEmpty(lWww.error)) {
			Debug.Log(lWww.error);
			lText.text = "Could not load scores";
			yield break;
		}
		// Lines are "name#country#score".
		string lList = string.Empty;
		int lRank = 0;
		foreach (string lLine in lWww.text.Split('\n')) {
			string[] lParts = lLine.Trim().Split('#');
			if (lParts.Length >= 3) {
				// Rows with fewer than three '#' parts, such as a trailing blank line, are skipped
				// and take no rank; "Player#France#120" as the first kept row gives "1. Player
				// (France) 120".
				lList += ++lRank + ". " + lParts[0] + " (" + lParts[1] + ") " + lParts[2] + "\n";
			}
		}
		lText.text = lRank == 0 ? "No scores yet" : lList.TrimEnd();
	}

	public void ButtonClicked(int aButtonId)
	{
		switch (aButtonId) {
		case BUTTON_CLOSE:
			mDialogLeaderBoard.SetActive(false);
			RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
			break;
		}
	}
}
