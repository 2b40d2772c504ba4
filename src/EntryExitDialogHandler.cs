/*
 * Runs one shared dialog that first asks whether to enable sound and later asks whether to exit.
 * Only the first Start sets up the sound prompt, guarded by two static fields. Later instances
 * just rebind the static references and hide the dialog. ShowExitDialog reuses the same objects
 * with exit text and buttons. Both button handlers turn the int ids sent by UI buttons into
 * EEntryExitEvent values, raise them on the entry or exit event, and ask the tagged TextureLoader
 * to reload. Each time the dialog is shown, loadTexture fills the ad image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class EntryExitDialogHandler : MonoBehaviour {

    /// <summary>
    /// Shared dialog root, used by ShowExitDialog, both button handlers and IsDialogVisible after
    /// Start has set it.
    /// </summary>
    public static GameObject mGameObjectStatic = null;
    /// <summary>
    /// Together with mGameObjectStatic, this lets only the first Start build the sound prompt,
    /// because this class never clears either field.
    /// </summary>
    public static bool mIsStartCalled = false;

    /// <summary>
    /// These values are what listeners receive; they are separate from the int BUTTON_* ids that
    /// buttons pass in.
    /// </summary>
    public enum EEntryExitEvent
    {
		EButtonYes = 0,
		EButtonNo = 1,
		EShowingDlg = 2,
		EAdsClicked = 3
    }

    public delegate void ButtonsClickedDelegate(EEntryExitEvent aIndex);

    public const int BUTTON_YES = 1;
    public const int BUTTON_NO = 2;
    public const int BUTTON_SHOWING_DLG = 3;
    public const int BUTTON_OPEN_AD = 4;

    /// <summary>
    /// Entry listeners get EShowingDlg from Start and Yes/No from ButtonClikced; exit listeners get
    /// the same values from ShowExitDialog and ButtonClikcedExit.
    /// </summary>
    public static event ButtonsClickedDelegate _OnEntryButtonClickEvent;
    public static event ButtonsClickedDelegate _OnExitButtonClickEvent;

	/// <summary>
	/// Set by loadTexture; GetAdvertisement reads it, so it is null until some loadTexture call has
	/// run.
	/// </summary>
	public static TextureLoader mTextureLoader;
    public static GameObject mExitButtonPanel;

    public static bool mIsSoundEnable = false;

    // Use this for initialization
    void Start () {

        if (mGameObjectStatic == null && mIsStartCalled == false)
        {
            Debug.Log("inside start");

            mIsStartCalled = true;

            mGameObjectStatic = GameObject.Find("EntryExitDialog");
            mExitButtonPanel = GameObject.Find("ExitCancelButtons");

            GameObject.Find("entryExitPanel").GetComponent<Animator>().enabled = true;
            GameObject.Find("titleText").GetComponent<Text>().text = "Sound Option";

            // The exit buttons stay hidden during the sound prompt; ShowExitDialog turns them on
            // again.
            mExitButtonPanel.SetActive(false);

            // Listeners hear that the dialog is showing before the ad image and message are filled
            // in.
            if (_OnEntryButtonClickEvent != null)
            {
                _OnEntryButtonClickEvent(EEntryExitEvent.EShowingDlg);
            }

            loadTexture();
            GameObject.Find("messageText").GetComponent<Text>().text = "Enable Sound?";

        }

		else {
			// Any later Start, such as in a reloaded scene, points the statics at this scene's
			// objects and hides the dialog until ShowExitDialog is called.
			mGameObjectStatic = GameObject.Find("EntryExitDialog");
			mExitButtonPanel = GameObject.Find("ExitCancelButtons");
			mGameObjectStatic.SetActive(false);
		}
	}

	/// <summary>
	/// Requires objects named "elnonor_ads_image" and "textureloader" to be active. Each call
	/// subscribes TextureLoaded again, so the handler runs once per call made so far.
	/// </summary>
	void loadTexture()
	{
        GameObject lTempImg = GameObject.Find("elnonor_ads_image");

        Image img = lTempImg.GetComponent<Image>();
		GameObject txtLoaderObj = GameObject.Find ("textureloader");
		mTextureLoader = txtLoaderObj.GetComponent<TextureLoader> ();

		Texture2D texture = null;
		texture = mTextureLoader.GetElnonorAdvertisemetTexture ();
        if (texture == null)
        {
            texture = Resources.Load("ElnonorAdsDialog/promo3", typeof(Texture2D)) as Texture2D;
        }
        // A width of 30 is kept here, while a width of 29 or less, or a null texture, is replaced
        // by the bundled promo3 image.
        if (texture.width < 30)
        {
            texture = Resources.Load("ElnonorAdsDialog/promo3", typeof(Texture2D)) as Texture2D;
        }
		img.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

		// Later textures from the loader reach TextureLoaded, which can replace the sprite set
		// just above.
		mTextureLoader.mTextureLoadEvent += TextureLoaded;

	}

	/// <summary>
	/// Uses the same width check as loadTexture, but a null texture falls back to a different
	/// resource than a texture narrower than 30 does.
	/// </summary>
	public static Sprite GetAdvertisement ()
	{
		GameObject elnonorAdsImage = GameObject.FindGameObjectWithTag ("elnonor_ads_image_tag");
		GameObject txtLoaderObj = GameObject.Find ("textureloader");
		
		Texture2D texture = null;
		texture = mTextureLoader.GetElnonorAdvertisemetTexture ();

        if (texture == null)
        {
            texture =  Resources.Load("elnonor/entry_exit_dialog/default", typeof(Texture2D)) as Texture2D;
        }

        if (texture.width < 30)
        {
            texture = Resources.Load("ElnonorAdsDialog/promo3", typeof(Texture2D)) as Texture2D;
        }

        return Sprite.Create (texture, new Rect (0.0f, 0.0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
	}
	public void TextureLoaded(Texture2D aTexture)
	{
        // Only widths above 30 replace the sprite, so a 30-pixel texture is ignored here even
        // though loadTexture would show it.
        if (aTexture.width > 30)
        {
			GameObject elnonorAdsImage = GameObject.FindGameObjectWithTag ("elnonor_ads_image_tag");
			Image img = elnonorAdsImage.GetComponent<Image> ();

			img.sprite = Sprite.Create (aTexture, new Rect (0.0f, 0.0f, aTexture.width, aTexture.height), new Vector2 (0.5f, 0.5f));
        }
	}

    public void ShowExitDialog()
    {
        // The root is activated first because GameObject.Find returns only active objects, so the
        // Find calls below depend on it.
        mGameObjectStatic.SetActive(true);
        if (_OnExitButtonClickEvent != null)
        {
            _OnExitButtonClickEvent(EEntryExitEvent.EShowingDlg);
        }
        mExitButtonPanel.SetActive(true);
        GameObject.Find("titleText").GetComponent<Text>().text = "Exit game";
        GameObject.Find("messageText").GetComponent<Text>().text = "Do you want to exit?";
		// After the first exit prompt these buttons are inactive, Find returns null, and the step
		// is skipped.
		if (GameObject.Find ("SoundOnOffButtons") != null) {
			GameObject.Find ("SoundOnOffButtons").SetActive(false);
		} 
        GameObject.Find("entryExitPanel").GetComponent<Animator>().enabled = true;

		loadTexture ();
    }

	public static void ReloadTextureOfAd()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag ("textureloadertag");

		gameObject.GetComponent<TextureLoader> ().reloadTexture ();
	}
    /// <summary>
    /// For Yes and No, the loader reloads before listeners are told, and the dialog hides only when
    /// an entry listener is attached. Open-ad opens the loader's URL and leaves the dialog showing.
    /// </summary>
    public void ButtonClikced(int aId)
    {
        switch(aId)
        {
			case BUTTON_YES:
				GameObject gameObject = GameObject.FindGameObjectWithTag ("textureloadertag");

					gameObject.GetComponent<TextureLoader> ().reloadTexture ();
					if (_OnEntryButtonClickEvent != null) {
						_OnEntryButtonClickEvent (EEntryExitEvent.EButtonYes);
						mGameObjectStatic.SetActive (false);	
				}
            break;

			case BUTTON_NO:
				
					gameObject = GameObject.FindGameObjectWithTag ("textureloadertag");
					
					gameObject.GetComponent<TextureLoader> ().reloadTexture ();
					
					if (_OnEntryButtonClickEvent != null) {
					_OnEntryButtonClickEvent (EEntryExitEvent.EButtonNo);
						mGameObjectStatic.SetActive (false);
                  
            }
            break;

			case BUTTON_OPEN_AD:
                GameObject textureLoaderObj = GameObject.FindGameObjectWithTag("textureloadertag");
                textureLoaderObj.GetComponent<TextureLoader>().OpenUrlOnClick();

                break;
        }
    }

    /// <summary>
    /// Unlike ButtonClikced, this raises the exit event first and reloads the texture afterwards;
    /// with no exit listener the dialog stays visible.
    /// </summary>
    public void ButtonClikcedExit(int aId)
    {

        switch (aId)
        {
			case BUTTON_YES:
				{
					if (_OnExitButtonClickEvent != null)
					{
						_OnExitButtonClickEvent(EEntryExitEvent.EButtonYes);
                        mGameObjectStatic.SetActive(false);
                    }
                    		
					
				}
                GameObject textureLoaderObj = GameObject.FindGameObjectWithTag("textureloadertag");

                textureLoaderObj.GetComponent<TextureLoader>().reloadTexture();
            
            break;

			case BUTTON_NO:
				{
					if (_OnExitButtonClickEvent != null) {
						_OnExitButtonClickEvent (EEntryExitEvent.EButtonNo);
                        mGameObjectStatic.SetActive(false);
                    }

                    
				}
				GameObject.FindGameObjectWithTag ("textureloadertag").GetComponent<TextureLoader> ().reloadTexture ();
				break;
        }

    }

    /// <summary>
    /// Returns false until Start has found the dialog, and otherwise returns the root's own active
    /// flag.
    /// </summary>
    public static bool IsDialogVisible ()
	{
		if (mGameObjectStatic != null) {
			return mGameObjectStatic.activeSelf;
		}
		return false;
	}

	// Update is called once per frame
	void Update () {
    }
}
