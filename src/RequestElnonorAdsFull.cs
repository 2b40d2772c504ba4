/*
 * Runs the app's interstitial and banner ads as one persistent handler, mixing Google Mobile Ads
 * and Audience Network interstitials. On Start it begins loading both networks, animates a loading
 * icon and runs Timer, which waits a few seconds for the first ad and then calls ShowInterstitial
 * or gives up. ShowInterstitial picks a network with a weighted random draw and falls back to
 * whichever one is loaded. Every path ends in HandleAdsExit, which fires the static _mClosedAd
 * event once so the listener can move on. The static flags carry state between these calls.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using AudienceNetwork;
using InterstitialAd = GoogleMobileAds.Api.InterstitialAd;

public class RequestElnonorAdsFull : MonoBehaviour {


	public  delegate void AdClosedDelegate();
	/// <summary>
	/// Single-shot listener list: HandleAdsExit and the paid path in ShowInterstitial invoke it and
	/// then set it to null, so each subscriber fires at most once.
	/// </summary>
	public static event AdClosedDelegate _mClosedAd = null;
	/// <summary>
	/// Starts true, which makes HandleAdsExit return before firing _mClosedAd; it only turns false
	/// when an interstitial closes or Timer ends without showing a first ad.
	/// </summary>
	public static bool mIsStopExit = true;
	private static InterstitialAd interstitial;
	public static int mAdsCounter = 1;
	private int mCounter = 1;
	/// <summary>
	/// Timer polls twice per second for fewer than WAIT_TIME*2 rounds, so 9 gives about 9 seconds.
	/// BlockedFileHandler lowers it to 1, about 1 second, and the loop rereads it every round.
	/// </summary>
	int WAIT_TIME = 9;
	int counter = 1;

	private int mLogCounter = 1;
	
	public string _mNextScreen;
	/// <summary>
	/// Set once the first ad decision is made; it ends both Timer and the LoadImage animation.
	/// </summary>
	static bool _mIsFirstAd;
	public static GoogleAdBanner _GoogleBannerTopAd;
	public static GoogleAdBannerLarge _LargeBanner;
	public static GoogleAdBanner _GoogleBannerBottomAd;
	int mLastPositionTop = -1;
	static bool mIsMobvistaLoaded = false;
	int switchv = 1;
	/// <summary>
	/// Digits already drawn by GetRandomNumber, kept as a string such as "381"; it is cleared once
	/// it holds 10 characters.
	/// </summary>
	string mUsedNumbers = string.Empty;
	int mCounterForRandom = 1;
	AudienceNetwork.InterstitialAd interstitialAd;
	bool isFacebookAdLoaded;

	static bool mIsFirstAdsShown = false;
	/// <summary>
	/// True for 7 seconds after an ad is shown; while it is set, ShowInterstitial shows nothing and
	/// goes straight to HandleAdsExit.
	/// </summary>
	public static bool mIsAdsShown = false;

	/// <summary>
	/// Set by the two load-failure handlers; once both are true, Timer stops waiting.
	/// </summary>
	private static bool mISFbFailed = false;
	private static bool mIsAdmobFailed=false;
	public static bool mIsAdShowing = false;
	private static bool mBlockGoogleCallback = false;
	private static bool mBlockFacebookCallback = false;

	AudienceNetwork.RewardedVideoAd rewardedVideoAd;
	bool mIsRewardedVideoLoaded = false;
	public static bool mIsShowDialog = false;
	public static bool mIsFbFailedForStart=false;
	public static bool mIsGoogleFailedForStart = false;

	/// <summary>
	/// True for 2 seconds after each ShowInterstitial call that passes the first guards; calls made
	/// in that window return at once without calling HandleAdsExit.
	/// </summary>
	bool mIsBlockTouch = false;
	int counter1 = 1;
	public static RequestElnonorAdsFull GetInstance()
	{
		// GameObject.Find only sees active objects, so the object named "ElnonorAdsHandler" must
		// exist and be active.
		return GameObject.Find("ElnonorAdsHandler").GetComponentInChildren<RequestElnonorAdsFull>();
	}
	void Start () {

		// Keeps the handler alive across scene loads, so its callbacks still run after
		// StartAdsHandler loads the menu scene.
		DontDestroyOnLoad(gameObject);
		StartCoroutine(LoadImage());
		LoadGoogle();
		MobileAds.Initialize(ElnonorAdsId.APP_ID);
		// Timer only polls the loaded flags, so the loads started above must already be in flight.
		StartCoroutine(Timer());
		// A server reply that blocks the file cuts the start wait short.
		StartAdsHandler._EventOfPaidFileHandler += BlockedFileHandler;
		if(StartAdsHandler.IsShowFacebook().Contains("1")){
			LoadFacebookAds();
		}
		// This report is sent once and is guarded by the "BuyNotified" preference, which
		// ReadSeverAdsId also sets. It is only sent for a package name containing "full" that was
		// installed by the Play Store installer.
		if(AlertHandlerPlugin.GetInstance().GetPackageName().ToLower().Contains("full") && PlayerPrefs.GetInt("BuyNotified",0) == 0 && AlertHandlerPlugin.GetInstance().getInstallerAppName().Contains(StartAdsHandler.GetGooglePlayPackageID()))
		{
			PlayerPrefs.SetInt("BuyNotified",1);
			LoadTextFromServer m = new LoadTextFromServer();
			string aurl = "http://www.app-backend.example/app_content_v2/promotion/installed_confirmation.php?papp=com.example.rhymes_storystore&ccode=91&platform=android&capp=";
			m.StartTextLoadingWithoutEvent(aurl+AlertHandlerPlugin.GetInstance().getInstallerAppName()+"_pencil_buy",this);
		}
		
	}

	public void StartWaiting()
	{
		// Calls made while the 60-second window is running are ignored, so the window is never
		// extended.
		if(mIsShowDialog)return;
		StartCoroutine(WaitForSomeTime());
	}

	IEnumerator WaitForSomeTime()
	{
		mIsShowDialog = true;
		yield return new WaitForSeconds(60);
		mIsShowDialog = false;
	}

	public void ShowHideGiftButton()
	{
		if(GameObject.Find("GiftButton") != null){
			GameObject.Find("GiftButton").SetActive(false);
		}
	}

 
	public void LoadRewardedVideo()
	{

	}

	public void LoadGoogle() {
		Debug.Log("LoadGoogle start " );
		// Nothing is loaded for a paid file, and an ad that is already loaded is kept rather than
		// replaced.
		if(StartAdsHandler.IsFilePaid())return;
		if(interstitial != null && interstitial.IsLoaded())return;
		// Any other instance is destroyed and replaced. The four handlers must be attached to each
		// new object before LoadAd is called.
		if(interstitial != null){
			interstitial.Destroy();
		}
		string lGoogleAdId = StartAdsHandler.GetGoogleId();

		interstitial = new InterstitialAd(lGoogleAdId);
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		
		interstitial.OnAdClosed += HandleInterstitialClosed;
		
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		
		interstitial.LoadAd(createAdRequest());
		Debug.Log("LoadGoogle end " );
	}
	
	public void LoadFacebookAds()
	{
		Debug.Log("LoadFacebookAds start " );
		// The previous ad object is disposed and a fresh one is requested on every call; the close
		// handler below also relies on this to replace a shown ad.
		if(interstitialAd != null){
			interstitialAd.Dispose();
		}
		interstitialAd = new AudienceNetwork.InterstitialAd(StartAdsHandler.GetFacebookId());
		interstitialAd.Register(gameObject);
		
		// Set delegates to get notified on changes or when the user interacts with the ad.
		interstitialAd.InterstitialAdDidLoad = delegate() {
			isFacebookAdLoaded = true;	
		};
		// These flags feed Timer, which stops waiting once both networks have failed.
		interstitialAd.InterstitialAdDidFailWithError = delegate(string error) {
			isFacebookAdLoaded = false;
			mISFbFailed = true;
			mIsFbFailedForStart = true;
		};
		// Requests a fresh ad first, then runs the shared exit path. Clearing mIsStopExit lets
		// HandleAdsExit fire _mClosedAd.
		interstitialAd.InterstitialAdDidClose = delegate() {
			mIsStopExit = false;
			isFacebookAdLoaded = false;
			LoadFacebookAds(); 
			HandleAdsExit();
			
		};
		
		interstitialAd.InterstitialAdWillLogImpression = delegate() {
			Debug.Log("Interstitial ad logged impression.");
		};
		
		interstitialAd.InterstitialAdDidClick = delegate() {
			Debug.Log("Interstitial ad clicked.");
		}; 
		
		// Initiate a request to load an ad.
		interstitialAd.LoadAd();
	}

	/// <summary>
	/// Null-safe check, used by Timer before any Google object exists, or when LoadGoogle skipped a
	/// paid file.
	/// </summary>
	bool IsGoogleAdLoaded(){
		if(interstitial != null){
			return interstitial.IsLoaded();
		}
		return false;
	}

	public void ShowFacebookAds()
	{
		if (isFacebookAdLoaded) {
			interstitialAd.Show();
		}
	}

	public void BlockedFileHandler()
	{
		WAIT_TIME = 1;
	}

	IEnumerator Timer()
	{
		Debug.Log("Timer start " );
		int counter = 1;
		// With WAIT_TIME 9 the loop runs counter 1 to 17, 0.5 seconds apart. A loaded Google ad is
		// shown at once. A loaded Facebook ad is shown only when start display is enabled, and,
		// when IsWaitForGoogleAd is set, only after counter passes 12 (about 6 seconds), which
		// gives Google a head start.
		while(!_mIsFirstAd && counter < WAIT_TIME*2 && !StartAdsHandler.IsFilePaid() && !(mISFbFailed && mIsAdmobFailed))
		{

			if(IsGoogleAdLoaded() && !_mIsFirstAd)
			{
				_mIsFirstAd = true;
				ShowInterstitial(StartAdsHandler.IsShowFbOnStart());
			}
			else if(isFacebookAdLoaded && StartAdsHandler.IsShowFbOnStart() == 1 && StartAdsHandler.IsShowFacebook().Contains("1") )
			{
				if(StartAdsHandler.IsWaitForGoogleAd())
				{
					if(counter > 12 && !_mIsFirstAd)
					{
						_mIsFirstAd = true;
						ShowInterstitial(StartAdsHandler.IsShowFbOnStart());
					}
				}else if(!_mIsFirstAd)
				{
					_mIsFirstAd = true;
					ShowInterstitial(StartAdsHandler.IsShowFbOnStart());
				}
			}
			yield return new WaitForSeconds(0.5f);
			// Both networks failed and no ad can arrive, so waiting stops.
			if(mIsFbFailedForStart && mIsGoogleFailedForStart){counter = 100;break;}
			counter++;
		}
		// No ad was shown in time, so the exit path is released and the listener still gets
		// _mClosedAd.
		if(!_mIsFirstAd)
		{
			mIsStopExit = false;
			HandleAdsExit();
			_mIsFirstAd = true;
		}
		Debug.Log("Timer end ");
	}

	/// <summary>
	/// Cycles the icon through frames Progress/1 to Progress/11, one every 0.2 seconds; after frame
	/// 11, mCounter reaches 12 and wraps to 1.
	/// </summary>
	IEnumerator LoadImage()
	{
		while(!_mIsFirstAd)
		{
			yield return new WaitForSeconds(0.2f);
			AlertHandlerPlugin.GetInstance().ChangeIcon("loadingImage","Progress/"+ mCounter++);
			if(mCounter >= 12)mCounter = 1;
		}

	}

	/// <summary>
	/// A repeat request for the same position re-shows the existing banner. The first call
	/// (mLastPositionTop of -1) and any change of position fall through, hide the old banner and
	/// build a new one. Top and bottom banners both live in _GoogleBannerTopAd.
	/// </summary>
	public void ShowBannerAds(bool aIsTop){
		if(mLastPositionTop == -1){
			if(aIsTop){
				mLastPositionTop = 1;
			}else{
				mLastPositionTop = 0;
			}
		}else if(_GoogleBannerTopAd != null && !StartAdsHandler.IsFilePaid()){
			if(mLastPositionTop == 1 && aIsTop){
				_GoogleBannerTopAd.ShowGoogleBannerAdd();
				return;
			}else if(mLastPositionTop == 0 && !aIsTop){
				_GoogleBannerTopAd.ShowGoogleBannerAdd();
				return;
			}
		}
		if(aIsTop){
			mLastPositionTop = 1;
		}else{
			mLastPositionTop = 0;
		}
		// A paid file gets no banner, and any banner left from before is hidden.
		if(StartAdsHandler.IsFilePaid()){
			if(_GoogleBannerTopAd != null){
				_GoogleBannerTopAd.HideGoogleBanner();
			}
			return;
		}
		if(aIsTop){
			if(_GoogleBannerTopAd != null){
				_GoogleBannerTopAd.HideGoogleBanner();
			}
			
			_GoogleBannerTopAd = new GoogleAdBanner(true);
			_GoogleBannerTopAd.RequesGoogleAdBanner();
			_GoogleBannerTopAd.ShowGoogleBannerAdd();
			
		}else{
			if(_GoogleBannerTopAd != null){
				_GoogleBannerTopAd.HideGoogleBanner();
			}
			_GoogleBannerTopAd = new GoogleAdBanner(false);
			_GoogleBannerTopAd.RequesGoogleAdBanner();
			_GoogleBannerTopAd.ShowGoogleBannerAdd();
		}
	}

	public void HideLargeBannerAd(){
		if(StartAdsHandler.IsFilePaid())return;
		try{
		if(_LargeBanner != null){
			_LargeBanner.HideLargeGoogleBanner();
		}
		// Forgetting the last position makes the next ShowBannerAds build a fresh banner instead
		// of re-showing the old one.
		mLastPositionTop = -1;
		}catch(System.Exception es)
		{
		}	

	}

	/// <summary>
	/// Keeps a single large-banner instance; every call hides it and requests a new ad.
	/// </summary>
	public void ShowLargeBannerAds(bool aIsTop){
		

		if(StartAdsHandler.IsFilePaid()){
			if(_LargeBanner != null){
				_LargeBanner.HideLargeGoogleBanner();
			}
			return;
		}
		if(_LargeBanner != null){
			_LargeBanner.HideLargeGoogleBanner();
		}
		if(_LargeBanner == null){
			_LargeBanner = new GoogleAdBannerLarge(false);
		}
		_LargeBanner.RequesGoogleAdBanner();
		_LargeBanner.ShowGoogleBannerAdd();
		
	
	}

	public void HideBannerAd(){
		if(StartAdsHandler.IsFilePaid())return;
		if(_GoogleBannerTopAd != null){
			_GoogleBannerTopAd.HideGoogleBanner();
		}
		if(_GoogleBannerBottomAd != null){
			_GoogleBannerBottomAd.HideGoogleBanner();
		}
		
	}


	private AdRequest createAdRequest() {
		return new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
				.Build();
	}

	public bool IsAdLoaded()
	{
		Debug.Log("IsAdLoaded start " );
		if(interstitial != null || mIsMobvistaLoaded)
		{
			return interstitial.IsLoaded();
		}
		return false;
	}


	public bool IsBannerVisible()
	{
		return GoogleAdBanner.mIsBannerVisible;
	}
	IEnumerator HandleFrequentAdsShown()
	{
		mIsAdsShown = true;
		yield return new WaitForSeconds(7);
		mIsAdsShown = false;
	}

	IEnumerator HandleTouchBlock()
	{
		mIsBlockTouch = true;
		yield return new WaitForSeconds(2);
		mIsBlockTouch = false;
	}

	/// <summary>
	/// Returns 1 to 10 and avoids recently drawn digits. A digit already in mUsedNumbers is
	/// redrawn, up to 40 times in a row, after which it is accepted. Example: with "37" used, a
	/// draw of 3 is rejected, while a draw of 5 makes the string "375" and returns 6.
	/// </summary>
	int GetRandomNumber()
	{
		try{
			while(true)
			{
				int randomNumber = Random.Range(0,10);
				
				if(mUsedNumbers.Contains(randomNumber + string.Empty) && mCounterForRandom <=40)
				{
					mCounterForRandom++;
					if(mUsedNumbers.Length >= 10)mUsedNumbers = string.Empty;
				}else {
					mCounterForRandom=1;
					mUsedNumbers+=randomNumber;
					return randomNumber+1;
				}
			}
		}catch(System.Exception e)
		{
			return 11;
		}
	}

	/// <summary>
	/// Every call ends in HandleAdsExit or in the close of a shown ad, except during the 2-second
	/// touch block. Passing 1 for mIsShowFbForStart allows the Facebook ad; Timer passes
	/// IsShowFbOnStart.
	/// </summary>
	public void ShowInterstitial(int mIsShowFbForStart = 1) {
		try{
			Debug.Log("ShowInterstitial start " );
		mBlockGoogleCallback = false;
		mBlockFacebookCallback = false;
		// A draw of 1 to 10 picks Google when it is at most this value. Example: a server
		// percentage of 5 gives 6, so draws 1 to 6 (60%) pick Google; the default of 11 gives 12,
		// so Google is always picked.
		int mPercentageGoole = StartAdsHandler.GetGoogleShowPercentage()+1;
		if(mIsBlockTouch)return;
		if(mIsAdsShown)
		{
			mBlockFacebookCallback = true;
			mBlockGoogleCallback = true;
			HandleAdsExit();return;
		}
		StartCoroutine(HandleTouchBlock());
		
		// A paid file skips ads, releases the listener directly and clears the event.
		if(StartAdsHandler.IsFilePaid()){if(_mClosedAd != null){_mClosedAd();} _mClosedAd = null;return;}
		int lRanNumber = GetRandomNumber();
		bool lIsFbAdShow = false;
		if(lRanNumber <= mPercentageGoole){lIsFbAdShow = true;}

		// When no Facebook ad is loaded, Google is the only candidate.
		if (!isFacebookAdLoaded) {lIsFbAdShow = true;}

		Debug.Log("______________________________ "+mLogCounter++ +"______________________________");
		Debug.Log("Is Fb Loaded"+ isFacebookAdLoaded);
		Debug.Log("Max Percentage"+ mPercentageGoole );
		Debug.Log("Random No"+ lRanNumber);
		Debug.Log("Is Goolge Loaded "+ interstitial.IsLoaded());
		
	

		// Google path: shows the ad, starts the 7-second repeat guard and requests a Facebook ad
		// for next time if none is loaded.
		if(interstitial.IsLoaded() && lIsFbAdShow){
				StartCoroutine(HandleFrequentAdsShown());
				mIsAdShowing = true;
				interstitial.Show();
				if(!isFacebookAdLoaded && StartAdsHandler.IsShowFacebook().Contains("1"))
				{
					mBlockFacebookCallback = true;
					LoadFacebookAds();
				}
		}else {
			// When Google was not chosen or is not ready, it is reloaded for later. The Facebook
			// ad is then shown if it is loaded and allowed; otherwise the exit runs at once so the
			// caller is not left waiting.
			if(!interstitial.IsLoaded())
			{
				mBlockGoogleCallback = true;
				LoadGoogle();
			}
			if(isFacebookAdLoaded ){
				StartCoroutine(HandleFrequentAdsShown());
				if(StartAdsHandler.IsShowFacebook().Contains("1") && mIsShowFbForStart==1)
				{
					mIsAdShowing = true;
					ShowFacebookAds();
				}else{
					HandleAdsExit();
				}
			}else{
				if(StartAdsHandler.IsShowFacebook().Contains("1") && mIsShowFbForStart==1)
				{
					mBlockFacebookCallback = true;
					LoadFacebookAds();
					}
				mBlockFacebookCallback = false;
				HandleAdsExit();
			}
		}
			Debug.Log("ShowInterstitial end " );
		}catch(System.Exception e)
		{
			// Any exception still runs the exit path, so the waiting caller is released.
			HandleAdsExit();
		}
	}

	#region admob

	public void HandleInterstitialLoaded(object sender, System.EventArgs args) {
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		
		mIsGoogleFailedForStart = true;
		mIsAdmobFailed=true;
	}

	
	/// <summary>
	/// Same order as the Facebook close: allow the exit, preload the next ad, then fire the
	/// listener.
	/// </summary>
	public void HandleInterstitialClosed(object sender, System.EventArgs args) {

		mIsStopExit = false;

		LoadGoogle();

		HandleAdsExit();

	}
	
	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args) {
	}
	#endregion


	void HandleAdsExit(){
	
		// mIsAdShowing is cleared even while mIsStopExit holds back the event.
		mIsAdShowing = false;
		if(mIsStopExit)return;

		if(_mClosedAd != null){
			_mClosedAd();
			_mClosedAd = null;
		}

		
		Debug.Log("HandleAdsExit end ");

	}

	public void SetEventToNull()
	{
		_mClosedAd = null;
	}

}
