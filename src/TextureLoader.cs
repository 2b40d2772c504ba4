using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cross-promotion picture (on "textureloader"): loads the studio's promotion list, then the
/// current promoted app's picture; reload steps to the next one, a click opens its store page.
/// </summary>
public class TextureLoader : MonoBehaviour {

	const string PROMOTIONS_URL = "http://www.app-backend.example/app_content_v2/promotion/get_promotions.php?p=";

	public delegate void TextureLoadDelegate(Texture2D aTexture);
	public event TextureLoadDelegate mTextureLoadEvent;

	// Each entry is { package, imageUrl }.
	List<string[]> mPromotions = new List<string[]>();
	int mCurrent = 0;
	Texture2D mTexture = null;

	void Start()
	{
		StartCoroutine(LoadPromotions());
	}

	IEnumerator LoadPromotions()
	{
		WWW lWww = new WWW(PROMOTIONS_URL + WWW.EscapeURL(AlertHandlerPlugin.GetInstance().GetPackageName()));
		yield return lWww;
		if (!string.IsNullOrEmpty(lWww.error)) {
			Debug.Log(lWww.error);
			yield break;
		}
		foreach (string lLine in lWww.text.Split('\n')) {
			string[] lParts = lLine.Trim().Split('#');
			if (lParts.Length >= 2 && lParts[0].Length > 0 && lParts[1].Length > 0) {
				mPromotions.Add(lParts);
			}
		}
		if (mPromotions.Count > 0) {
			StartCoroutine(LoadTexture());
		}
	}

	IEnumerator LoadTexture()
	{
		string[] lPromotion = mPromotions[mCurrent];
		WWW lWww = new WWW(lPromotion[1]);
		yield return lWww;
		if (!string.IsNullOrEmpty(lWww.error)) {
			Debug.Log(lWww.error);
		} else if (lPromotion == mPromotions[mCurrent]) {
			// Kept only if no later reload has moved on.
			mTexture = lWww.texture;
			if (mTextureLoadEvent != null) {
				mTextureLoadEvent(mTexture);
			}
		}
	}

	public Texture2D GetElnonorAdvertisemetTexture()
	{
		return mTexture;
	}

	public void reloadTexture()
	{
		if (mPromotions.Count == 0) {
			return;
		}
		mCurrent = (mCurrent + 1) % mPromotions.Count;
		StartCoroutine(LoadTexture());
	}

	public void OpenUrlOnClick()
	{
		if (mPromotions.Count > 0) {
			AlertHandlerPlugin.GetInstance().OpenUrl(mPromotions[mCurrent][0]);
		}
	}
}
