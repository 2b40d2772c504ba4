/*
 * showSubmitScoreDialog keeps the score and shows the dialog; submit reads the name and, unless it
 * is blank, sends one GET with the four values as query parameters, then hides the dialog whatever
 * the answer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;

/// <summary>
/// The submit-score dialog (on "SubmitScoreDialog"): sends game code, typed name, country and score.
/// </summary>
public class SubmitScoreHandler : MonoBehaviour {

	const int BUTTON_SUBMIT = 1;
	const int BUTTON_CANCEL = 2;
	const string SUBMIT_URL = "http://www.app-backend.example/app_content_v2/scores/submit_score.php";
	public static string mGameCode = string.Empty;
	public static GameObject mSumbitScoreObject = null;
	int mScore = 0;

	void Awake()
	{
		mSumbitScoreObject = gameObject;
	}

	public static GameObject getInstance()
	{
		return mSumbitScoreObject;
	}

	public void showSubmitScoreDialog(int aScore)
	{
		mScore = aScore;
		mSumbitScoreObject.SetActive(true);
	}

	public void ButtonClicked(int aButtonId)
	{
		switch (aButtonId) {
		case BUTTON_SUBMIT:
			string lName = transform.Find("NameInputField").GetComponent<InputField>().text.Trim();
			// A name of only spaces trims to empty, so a toast asks for one and the dialog stays
			// open.
			if (lName.Length == 0) {
				AlertHandlerPlugin.GetInstance().showMsg("Please enter your name");
			} else {
				StartCoroutine(SubmitScore(lName));
			}
			break;
		case BUTTON_CANCEL:
			mSumbitScoreObject.SetActive(false);
			break;
		}
	}

	IEnumerator SubmitScore(string aName)
	{
		// Each text is URL-escaped; the country is the English name of the system's current
		// region, e.g. "France", and the score goes as a plain int.
		WWW lWww = new WWW(SUBMIT_URL + "?g=" + WWW.EscapeURL(mGameCode) + "&n=" + WWW.EscapeURL(aName)
			+ "&c=" + WWW.EscapeURL(RegionInfo.CurrentRegion.EnglishName) + "&s=" + mScore);
		yield return lWww;
		Debug.Log(string.IsNullOrEmpty(lWww.error) ? lWww.text : lWww.error);
		mSumbitScoreObject.SetActive(false);
	}
}
