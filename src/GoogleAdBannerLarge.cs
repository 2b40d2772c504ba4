using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
/// <summary>
/// Like GoogleAdBanner, but isShowing is static and shared by all instances. It is driven by the
/// load callbacks.
/// </summary>
public class GoogleAdBannerLarge {

	private BannerView bannerView 			= null;

	private AdPosition _GooleAdPosition ;
	
	static public bool isShowing				= false;

	public static GameObject mTitleGameobject 	= null;

    public static GameObject mTitleGameobject1 = null;

	private string  mAdsId;

	public	GoogleAdBannerLarge ( bool isTop)
	{
		_GooleAdPosition = isTop ?AdPosition.Top : AdPosition.Bottom;

		HideLargeGoogleBanner ();
	}
	
	public void RequesGoogleAdBanner()
	{
		RequestBanner ();
	}
	
	public void ShowGoogleBannerAdd()
	{

		// Paid files never show this banner.
		if (StartAdsHandler.IsFilePaid() == true)
        {
            return;
		}
		try{
			// Because HandleAdLoaded sets isShowing to true, Show is skipped after a load until
			// Hide resets it.
			if(isShowing == false && bannerView != null)
			{
				bannerView.Show ();
			}
		}
		catch(Exception e){
		}

	}
	
	public void HideLargeGoogleBanner()
	{
		try{
			if(bannerView != null)
			{
				isShowing = false;
				bannerView.Hide();

				// Hiding the banner brings back the title object.
				if (mTitleGameobject != null) 
				{
					mTitleGameobject.SetActive(true);
				}
			}
		}catch{
			
		}
	}
	
	private void RequestBanner ()
	{	
		
		string BANNER_UNIT_ID = "ca-app-pub-3940256099942544/6300978111";
		
		if (bannerView != null) {
			return;
		}
		
		// The literal id is used only when StartAdsHandler returns exactly that id. Otherwise the
		// configured id is used, at the size chosen below.
		if(StartAdsHandler.GetGoogleBannerId ().Equals ("ca-app-pub-3940256099942544/6300978111")) {
			BANNER_UNIT_ID = "ca-app-pub-3940256099942544/6300978111";
		}
		else {
			BANNER_UNIT_ID = StartAdsHandler.GetGoogleBannerId ();
		}

		// Only a carrier data connection gets MediumRectangle (300x250). Wi-Fi or no connection
		// gets SmartBanner.
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
		

			bannerView = new BannerView (BANNER_UNIT_ID, AdSize.MediumRectangle, _GooleAdPosition);

		}else {
			if(StartAdsHandler.GetGoogleBannerId ().Equals ("ca-app-pub-3940256099942544/6300978111")) {
				BANNER_UNIT_ID = "ca-app-pub-3940256099942544/6300978111";
			}else {

				BANNER_UNIT_ID = StartAdsHandler.GetGoogleBannerId ();

			}

			bannerView = new BannerView (BANNER_UNIT_ID, AdSize.SmartBanner, _GooleAdPosition);

		}
		
		this.bannerView.OnAdLoaded += this.HandleAdLoaded;
		// Called when an ad request failed to load.
		this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		// Called when an ad is clicked.
		this.bannerView.OnAdOpening += this.HandleAdOpened;
		// Called when the ad is closed.
		this.bannerView.OnAdClosed += this.HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
		
		this.bannerView.LoadAd (createAdRequest ());

	}
	
	// Returns an ad request with custom ad targeting.
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
	}
	
	public void HandleAdLoaded (object sender, EventArgs args)
	{

		// Loaded or failed, isShowing reflects the latest load result for every instance.
		isShowing = true;
    }
	
	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{

		isShowing = false;
    }
	
	public void HandleAdOpened (object sender, EventArgs args)
	{
	}
	
	void HandleAdClosing (object sender, EventArgs args)
	{
	}
	
	public void HandleAdClosed (object sender, EventArgs args)
	{
	}
	
	public void HandleAdLeftApplication (object sender, EventArgs args)
	{
	}
}
