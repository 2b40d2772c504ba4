/*
 * Wraps one BannerView placed at the top or bottom. RequesGoogleAdBanner creates and loads it
 * once, and Show/Hide toggle it while tracking visibility in two flags. All load and click
 * handlers are empty.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
public class GoogleAdBanner {

	private BannerView bannerView 			= null;
	private AdPosition _GooleAdPosition ;
	
	private bool isShowing = false;

	static public bool mIsBannerVisible		= false;

	private string mAdsId;
	public GoogleAdBanner ( bool isTop) {

		_GooleAdPosition = isTop ?AdPosition.Top : AdPosition.Bottom;
		// bannerView is still null here, so this call changes nothing.
		HideGoogleBanner ();
	}

	public void RequesGoogleAdBanner()
	{
		RequestBanner ();
	}

	public void ShowGoogleBannerAdd()
	{
			try{
				// Repeated Show calls do nothing until HideGoogleBanner clears isShowing.
				if(!isShowing)
				{
					if(bannerView != null){
						isShowing = true;
						// The flag is static, so it reflects the last Show or Hide on any
						// instance.
						mIsBannerVisible =true;
                        bannerView.Show ();
					}
				}
			}
			catch(Exception e){
			}
	}
	
	public void HideGoogleBanner()
	{
		try{
			if(bannerView != null)
			{
				isShowing = false;
				mIsBannerVisible = false;
				bannerView.Hide();
			}
		}catch{
			
		}
	}
	
	private void RequestBanner ()
	{	
		
		string BANNER_UNIT_ID = "ca-app-pub-3940256099942544/6300978111";
		
		// Creates at most one BannerView per instance; later requests return early.
		if (bannerView != null) {
			return;
		}
		
		
		// The id from StartAdsHandler always replaces the literal above.
		BANNER_UNIT_ID = StartAdsHandler.GetGoogleBannerId ();
		this.bannerView = new BannerView(BANNER_UNIT_ID, AdSize.Banner, _GooleAdPosition);

		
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
	}
	
	public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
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
