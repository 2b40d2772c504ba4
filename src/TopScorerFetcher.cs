using UnityEngine;
using System.Collections;

/// <summary>
/// On "Main Camera": fetches the best score of SubmitScoreHandler.mGameCode for the game's popup.
/// </summary>
public class TopScorerFetcher : MonoBehaviour {

	public static string mGlobaltopScorerName = "-";
	public static string mGlobaltopScore = "-";
	public static string mGlobaltopCountryName = "-";

	public void RefreshScore()
	{
		StartCoroutine(FetchTopScore());
	}

	IEnumerator FetchTopScore()
	{
		WWW lWww = new WWW(ScoreModuleHandler.SCORES_URL + WWW.EscapeURL(SubmitScoreHandler.mGameCode));
		yield return lWww;
		if (!string.IsNullOrEmpty(lWww.error)) {
			Debug.Log(lWww.error);
			yield break;
		}
		// The first line, "name#country#score", is the best.
		string[] lBest = lWww.text.Trim().Split('\n')[0].Trim().Split('#');
		if (lBest.Length >= 3) {
			mGlobaltopScorerName = lBest[0];
			mGlobaltopCountryName = lBest[1];
			mGlobaltopScore = lBest[2];
		}
	}
}
