using UnityEngine;
using System.Collections;

/// <summary>
/// Fire-and-forget GET run on a caller's behaviour: logs the answer or the error, raises nothing.
/// </summary>
public class LoadTextFromServer {

	public void StartTextLoadingWithoutEvent(string aUrl, MonoBehaviour aBehaviour)
	{
		aBehaviour.StartCoroutine(LoadText(aUrl));
	}

	IEnumerator LoadText(string aUrl)
	{
		WWW lWww = new WWW(aUrl);
		yield return lWww;
		if (!string.IsNullOrEmpty(lWww.error)) {
			Debug.Log(lWww.error);
		} else {
			Debug.Log(lWww.text);
		}
	}
}
