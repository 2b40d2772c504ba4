// Stand-in for the Google Mobile Ads Unity plug-in (AdMob): loads are synchronous; only AdMob-shaped unit ids load.
using System;
using System.Text.RegularExpressions;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string aAppId)
		{
			// Only logs the id; the plug-in's Initialize starts the SDK.
			UnityEngine.Debug.Log("AdMob initialized: " + aAppId);
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string aDeviceId)
			{
				// The device id is dropped and Build returns an empty request, while the plug-in's
				// builder keeps each test device for the request it builds.
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner", 320, 50);
		public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle", 300, 250);
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner", 0, 0);

		private readonly string mName;

		private AdSize(string aName, int aWidth, int aHeight)
		{
			mName = aName;
			Width = aWidth;
			Height = aHeight;
		}

		public int Width { get; }
		public int Height { get; }

		public override string ToString()
		{
			return mName;
		}
	}

	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	internal static class AdUnit
	{
		private static readonly Regex mPattern = new Regex(@"^ca-app-pub-\d+/\d+$");

		// Sets aIsLoaded before raising, so handlers see it.
		internal static void Load(object aAd, string aKind, string aId, ref bool aIsLoaded, EventHandler<EventArgs> aLoaded, EventHandler<AdFailedToLoadEventArgs> aFailed)
		{
			bool lLoaded = aIsLoaded = mPattern.IsMatch(aId ?? "");
			string lError = "Invalid ad unit id: " + aId;
			UnityEngine.Debug.Log("AdMob " + aKind + " " + aId + (lLoaded ? " loaded" : " failed: " + lError));
			if (lLoaded)
				aLoaded?.Invoke(aAd, EventArgs.Empty);
			else
				aFailed?.Invoke(aAd, new AdFailedToLoadEventArgs { Message = lError });
		}
	}

	// Some events are never raised here.
#pragma warning disable CS0067
	public class BannerView
	{
		private readonly string mAdUnitId;
		private readonly AdSize mSize;
		private readonly AdPosition mPosition;
		private bool mIsLoaded;
		private bool mIsHidden;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public BannerView(string aAdUnitId, AdSize aSize, AdPosition aPosition)
		{
			mAdUnitId = aAdUnitId;
			mSize = aSize;
			mPosition = aPosition;
		}

		public void LoadAd(AdRequest aRequest)
		{
			AdUnit.Load(this, "banner", mAdUnitId, ref mIsLoaded, OnAdLoaded, OnAdFailedToLoad);
			// As the plug-in's, a loaded banner shows by itself unless it was hidden.
			if (mIsLoaded && !mIsHidden) Show();
		}

		public void Show()
		{
			mIsHidden = false;
			UnityEngine.Debug.Log("AdMob banner " + mAdUnitId + (mIsLoaded ? " shown at " + mPosition + " (" + mSize + ")" : " not loaded, nothing shown"));
		}

		public void Hide()
		{
			mIsHidden = true;
			UnityEngine.Debug.Log("AdMob banner " + mAdUnitId + " hidden");
		}
	}

	public class InterstitialAd
	{
		private readonly string mAdUnitId;
		private bool mIsLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string aAdUnitId)
		{
			mAdUnitId = aAdUnitId;
		}

		public void LoadAd(AdRequest aRequest)
		{
			AdUnit.Load(this, "interstitial", mAdUnitId, ref mIsLoaded, OnAdLoaded, OnAdFailedToLoad);
		}

		public bool IsLoaded()
		{
			return mIsLoaded;
		}

		public void Show()
		{
			if (!mIsLoaded)
			{
				UnityEngine.Debug.Log("AdMob interstitial " + mAdUnitId + " not loaded, nothing shown");
				return;
			}
			UnityEngine.Debug.Log("AdMob interstitial shown: " + mAdUnitId);
			mIsLoaded = false;
			// Opening and closing are raised back to back inside Show; with the plug-in,
			// OnAdClosed comes only when the user dismisses the ad.
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			mIsLoaded = false;
		}
	}
#pragma warning restore CS0067
}
