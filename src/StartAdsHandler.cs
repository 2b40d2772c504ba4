/*
 * Runs at launch to decide whether the app shows ads and to keep the ad settings current. Start
 * picks test or live ids. For a file that is not paid, it ties the scene change to the ads
 * handler's close event and starts the server read. For a paid file, it hands off to a full
 * package or loads the menu scene directly. ReadSeverAdsId writes ad ids and display switches from
 * the server reply into PlayerPrefs. The static getters below return those stored values, falling
 * back to compiled defaults, and RequestElnonorAdsFull reads its settings through them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;

public class StartAdsHandler : MonoBehaviour {

	private IEnumerator mAdsStatusEnumerator;
	public static bool mStopStartAds = false;
	/// <summary>
	/// Scene loaded once the first ad closes; callBackFromGoogleAds sets it to null after use, so
	/// later ad closes load nothing.
	/// </summary>
	public static string mSceneName = "Main_Menu_Scene";
	private static string FACEBOOK_ID = ElnonorAdsId.FACEBOOK_ID;
	private static string GOOGLE_INTERESTITIAL = ElnonorAdsId.GOOGLE_INTERESTITIAL;
	private static string GOOGLE_BANNER = ElnonorAdsId.GOOGLE_BANNER;
	private static string MOBVISTA_APP_ID = "YOUR_MOBVISTA_APP_ID";
	
	private static string MOBVISTA_APP_WALL_UNIT_ID = "YOUR_MOBVISTA_WALL_UNIT_ID";
	private static string MOBVISTA_INTERESTIAL = "YOUR_MOBVISTA_INTERSTITIAL_ID";

	public delegate void BlockerCallBack();
	/// <summary>
	/// Raised when the server reply blocks the file; RequestElnonorAdsFull listens to it to shorten
	/// its start wait.
	/// </summary>
	public static event BlockerCallBack _EventOfPaidFileHandler = null;

	private static string mPaidAppCheckPrefeb = "PAID_APP_CHECK_PREFEB";
	public static bool mIsFileIsBlocked = false;
	private static string mInstallerPackage;
	private string installerName = string.Empty;
	/// <summary>
	/// Kept in memory only; with a draw of 1 to 10, the default of 11 means Google is always
	/// preferred until a settings reply sets another value.
	/// </summary>
	public static int mGoogleShowPercentage = 11;
	public static int mIsShowFbOnStart = 1;

	public bool mIsTestEnable = false;
	public static bool mIsTestStatic = false;

	// Use this for initialization
	void Start () {

		if(mIsTestEnable)
		{
			GOOGLE_INTERESTITIAL = ElnonorAdsId.GOOGLE_INTERESTITIAL_TEST;
			GOOGLE_BANNER = ElnonorAdsId.GOOGLE_BANNER_TEST;
		}

		// Static copy of the inspector switch, so the static id getters can return test ids.
		mIsTestStatic = mIsTestEnable;
		ElnonorAdsId.registerNotification();
		
		mInstallerPackage = AlertHandlerPlugin.GetInstance().getInstallerAppName();
		if(!IsFilePaid())
		{
			// The scene change waits until the ads handler fires its close event.
			RequestElnonorAdsFull._mClosedAd += callBackFromGoogleAds;
			StartCoroutine("StartTimer");
			mAdsStatusEnumerator = ReadSeverAdsId();
			StartCoroutine(mAdsStatusEnumerator);
		}else{
			// The server read still runs for a paid file, so the blocked status and the one-time
			// report stay current.
			mAdsStatusEnumerator = ReadSeverAdsId();
			StartCoroutine(mAdsStatusEnumerator);
			// If a package named after this one plus "full" is installed, it is opened and this
			// app exits; otherwise the menu scene loads without ads.
			if(IsPackageInstalled(AlertHandlerPlugin.GetInstance().GetPackageName()+"full"))
			{
				AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName()+"full");
				AlertHandlerPlugin.GetInstance().showMsg("Opening full file...");
				AlertHandlerPlugin.GetInstance().ExitAppp();
				
			}else{
				Application.LoadLevel(mSceneName);
			}

		}
	}

	/// <summary>
	/// The default depends on the package name, but a stored value overrides it. Example: a name
	/// containing "full" with nothing stored gives true; after a ShowPerc reply stores 0, it gives
	/// false.
	/// </summary>
	public static bool GetStatusOfPaidApp()
	{
		int val = 1;
		if(AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full"))
		{
			val = 1;
		}else{
			val = 0;
		}
		if(PlayerPrefs.GetInt(mPaidAppCheckPrefeb,val)==0)
		{
			return false;
		}else{
			return true;
		}
	}

	public static string GetGooglePlayPackageID()
	{
		return "android.vending";
	}

	/// <summary>
	/// The file counts as paid when the stored status says so, when a "full" package came from the
	/// Play Store installer, or when the server blocked it. The installer name is queried on every
	/// call.
	/// </summary>
	public static bool IsFilePaid()
	{
		mInstallerPackage = AlertHandlerPlugin.GetInstance().getInstallerAppName();
		
		if(GetStatusOfPaidApp())
		{
			return true;
		}else if(mInstallerPackage.ToLower().Contains(GetGooglePlayPackageID()) && AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full"))
		{
			return true;
		}
		
		if(mIsFileIsBlocked)return true;
		return false;
	}

	IEnumerator ReadSeverAdsId()
	{
		
		string version = null;
		string mPackage = AlertHandlerPlugin.GetInstance().GetPackageName();
		
		version = AlertHandlerPlugin.GetInstance().getApplicationVersionCode();
	
		WWW www = new WWW("http://app-backend.example/admin/status_files/get_ads_visibility_status.php?urlversion=1&p="+mPackage+"&v="+ version+ "&xml=1");
		yield return www;
		// A failed request is logged, and whatever was stored before stays in effect.
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log (www.error);

		} else {
			Debug.Log (www.text);
			string textFromServer = www.text.Trim ();

			// A bare "4" or "3" (one character after trimming) is a command; any reply containing
			// ShowPerc is a settings reply.
			if (textFromServer.Contains ("4") && textFromServer.Length < 2) {
				InitializeAddHandler.mBeginingTiming = 1;
			} else if (textFromServer.Contains ("3") && textFromServer.Length < 2) {
				// The event fires before mIsFileIsBlocked is set, so a listener calling IsFilePaid
				// still sees the old state.
				if (_EventOfPaidFileHandler != null) {
					_EventOfPaidFileHandler ();
				}
				mIsFileIsBlocked = true;
			
			} else if (www.text.Contains ("ShowPerc")) {
				// A settings reply stores 0 as the paid status, so GetStatusOfPaidApp returns
				// false from then on.
				PlayerPrefs.SetInt (mPaidAppCheckPrefeb, 0);
				try {
					string[] datas = www.text.Split (new char[]{ '#' });
					string IsCheckUpdate = AlertHandlerPlugin.LoadParsedXmlAndGetValue ("IsCheckUpdate", textFromServer);
					// Values are applied only when IsCheckUpdate is 1. A missing or non-numeric
					// value throws, and the outer catch swallows it.
					if (int.Parse (IsCheckUpdate) == 1) {
						bool success = true;
						string GoogleFullAd = string.Empty;
						string googleBannerAd = string.Empty;
						string FbUnitId = string.Empty;
						int IsShowFb = 1;
						int FbWait = 1;
						int IsShowFBonStart = 1;
						int ShowPercentage = 11;
						try {
							GoogleFullAd = AlertHandlerPlugin.LoadParsedXmlAndGetValue ("GoogleFullAd", textFromServer);
							googleBannerAd = AlertHandlerPlugin.LoadParsedXmlAndGetValue ("GoogleBannerAd", textFromServer);
							FbUnitId = AlertHandlerPlugin.LoadParsedXmlAndGetValue ("FbUnitId", textFromServer);
							IsShowFb = int.Parse (AlertHandlerPlugin.LoadParsedXmlAndGetValue ("IsShowFB", textFromServer));
							
							FbWait = int.Parse (AlertHandlerPlugin.LoadParsedXmlAndGetValue ("ISDelayFB", textFromServer));
							ShowPercentage = int.Parse (AlertHandlerPlugin.LoadParsedXmlAndGetValue ("ShowPerc", textFromServer));
							IsShowFBonStart = int.Parse (AlertHandlerPlugin.LoadParsedXmlAndGetValue ("IsShowFBonStart", textFromServer));
							
						} catch (Exception e) {
							// One bad field discards the whole set, so the stored values are never
							// partly updated.
							success = false;
						}
						if (success) {
							// An id of 10 characters or fewer, including an empty one, leaves the
							// stored id unchanged.
							if(GoogleFullAd.Length > 10)
							SetGoogleId (GoogleFullAd);
							if(FbUnitId.Length > 10)
							SetFacebookId (FbUnitId);
							if(googleBannerAd.Length > 10)
							SetGoogleBannerId (googleBannerAd);
							SetWaitForGoolgeAd (FbWait.ToString());
							SetShowFacebook(IsShowFb+string.Empty);
							mGoogleShowPercentage = ShowPercentage;
							SetShowFbStatusOnStart(IsShowFBonStart);
						
						}
					} 
				} catch (Exception e) {
				
				}
			}
		}
		// Runs whatever the reply was. The "BuyNotified" key is shared with
		// RequestElnonorAdsFull.Start, so only the first of the two reports is ever sent. The
		// suffix tells whether the installer was the Play Store.
		if(PlayerPrefs.GetInt("BuyNotified",0) == 0 && AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full"))
		{
			PlayerPrefs.SetInt("BuyNotified",1);
			LoadTextFromServer m = new LoadTextFromServer();
			string aurl = "http://www.app-backend.example/app_content_v2/promotion/installed_confirmation.php?papp=com.example.rhymes_storystore&ccode=91&platform=android&capp=";
			mInstallerPackage = AlertHandlerPlugin.GetInstance().getInstallerAppName();
			if(mInstallerPackage.Contains(GetGooglePlayPackageID()))
			{
				m.StartTextLoadingWithoutEvent(aurl+AlertHandlerPlugin.GetInstance().GetPackageName()+"buy",this);
			}else{
				m.StartTextLoadingWithoutEvent(aurl+AlertHandlerPlugin.GetInstance().GetPackageName()+"cracked",this);
			}
		}
		
		
	}

	public void adsLoaded()
	{
		// One-shot guard: only the first call shows the start interstitial.
		if(!mStopStartAds)
		{
			mStopStartAds = true;
			RequestElnonorAdsFull.GetInstance().ShowInterstitial();
		}
	}

	public void callBackFromGoogleAds()
	{
		// Subscribed in Start to the ads handler's single-shot close event.
		if(mSceneName != null)
		{
			Application.LoadLevel(mSceneName);
			mSceneName = null;
		}
	}

	void Update(){
	}

	
		#region getstatus

		public static int IsShowFbOnStart()
		{
			// Defaults to 1, which allows a Facebook ad at start, until a settings reply stores
			// another value.
			return PlayerPrefs.GetInt("FBSTART_STATUS",1);
		}

		public static void SetShowFbStatusOnStart(int aStatus)
		{
			PlayerPrefs.SetInt("FBSTART_STATUS",aStatus);
		}

		public static string GetGoogleId() {
			// Test mode always wins; otherwise the id stored from the server is used, or the
			// compiled default when none is stored.
			if(mIsTestStatic)
			{
				return ElnonorAdsId.GOOGLE_INTERESTITIAL_TEST;
			}

			return PlayerPrefs.GetString("GOOGLE_AD",GOOGLE_INTERESTITIAL);
				}
		
		public static string GetGoogleBannerId() {
			if(mIsTestStatic)
			{
				return ElnonorAdsId.GOOGLE_BANNER_TEST;
			}
			return PlayerPrefs.GetString("GOOGLE_BANNER_ID",GOOGLE_BANNER);
		}

		public static void SetGoogleBannerId(string aBannerId)
		{
			PlayerPrefs.SetString("GOOGLE_BANNER_ID",aBannerId);
		}

		public static void SetGoogleId(string aId) {
			
			PlayerPrefs.SetString("GOOGLE_AD",aId);
		}
		
		public static string GetFacebookId() {
			return PlayerPrefs.GetString("FACEBOOK_ID",FACEBOOK_ID);
		}
		
		public static void SetFacebookId(string aId) {
			
			PlayerPrefs.SetString("FACEBOOK_ID",aId);
		}

		public static bool IsShowGift() {
			if(PlayerPrefs.GetString("WALL_SHOW_STATUS","0").Contains("1"))
			{
				return true;
			}
			return false;
		}

		public static void SetWallShowStatus(string aId) {
			PlayerPrefs.SetString("WALL_SHOW_STATUS",aId);
		}

		public static string IsShowFacebook() {
			// Returns the raw stored string; callers test it with Contains("1").
			return PlayerPrefs.GetString("FACEBOOK_SHOW_STATUS","1");
		}

		public static void SetShowFacebook(string aId) {
			PlayerPrefs.SetString("FACEBOOK_SHOW_STATUS",aId);
		}

		public static bool IsWaitForGoogleAd() {
			if(PlayerPrefs.GetString("WAIT_FOR_GOOGLE_AD","1").Contains("1"))
			{
				return true;
			}
			return false;
		}

		public static void SetWaitForGoolgeAd(string aId) {
			PlayerPrefs.SetString("WAIT_FOR_GOOGLE_AD",aId);
		}

		public static string GetMobivistaUnitId() {
			return PlayerPrefs.GetString("WALL_APP_MOBVISTA",MOBVISTA_APP_WALL_UNIT_ID);
		}

		public static void SetMobivistaUnitId(string aId) {
			PlayerPrefs.SetString("WALL_APP_MOBVISTA",aId);
		}

		public static string GetMVAPpId() {
			return PlayerPrefs.GetString("MOBVISTA_APP_ID",MOBVISTA_APP_ID);
		}

		public static void SetMVAPpId(string aId) {
			PlayerPrefs.SetString("MOBVISTA_APP_ID",aId);
		}


		public static int GetGoogleShowPercentage() {
			// Returns the in-memory value that ReadSeverAdsId sets; it does not read the
			// GOOGLE_PERCENTAGE preference that SetGoogleShowPercentage writes.
			return mGoogleShowPercentage;
		}


		public static void SetGoogleShowPercentage(int aPercentage) {
		mGoogleShowPercentage = aPercentage;
			PlayerPrefs.SetInt("GOOGLE_PERCENTAGE",aPercentage);
		}
		
		#endregion


	public static bool IsPackageInstalled(string aPackageName)
	{
		// Asks the Android package manager through the current activity. getPackageInfo throws for
		// an unknown package, and the catch turns that into false.
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = player.GetStatic<AndroidJavaObject>("currentActivity");
		if (ca != null) {
			AndroidJavaClass packageManagerClass = new AndroidJavaClass ("android.content.pm.PackageManager");
			int packageManagerFlags = packageManagerClass.GetStatic<int> ("GET_META_DATA");
			AndroidJavaObject pm = ca.Call<AndroidJavaObject> ("getPackageManager");
			int activitiesFlag = packageManagerClass.GetStatic<int> ("GET_ACTIVITIES");
			try {
				AndroidJavaObject appInfo = pm.Call<AndroidJavaObject> ("getPackageInfo", aPackageName, activitiesFlag);
				return true;
			} catch {
				return false;
			}
		}
		return false;
	}

	
}
