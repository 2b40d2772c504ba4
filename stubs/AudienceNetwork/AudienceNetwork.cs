// Stand-in for the Facebook Audience Network Unity SDK: loads are synchronous; only ids like 123_456 load.
using System;
using System.Text.RegularExpressions;

namespace AudienceNetwork
{
	public class InterstitialAd : IDisposable
	{
		private static readonly Regex mPattern = new Regex(@"^\d+_\d+$");
		private readonly string mPlacementId;
		private bool mIsLoaded;

		public InterstitialAd(string aPlacementId)
		{
			mPlacementId = aPlacementId;
		}

		public FBInterstitialAdBridgeCallback InterstitialAdDidLoad { get; set; }
		public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError { get; set; }
		public FBInterstitialAdBridgeCallback InterstitialAdDidClose { get; set; }
		public FBInterstitialAdBridgeCallback InterstitialAdWillLogImpression { get; set; }
		public FBInterstitialAdBridgeCallback InterstitialAdDidClick { get; set; }

		public void Register(UnityEngine.GameObject aGameObject)
		{
		}

		public void LoadAd()
		{
			mIsLoaded = mPattern.IsMatch(mPlacementId ?? "");
			string lError = "Invalid placement id: " + mPlacementId;
			UnityEngine.Debug.Log("Audience Network interstitial " + mPlacementId + (mIsLoaded ? " loaded" : " failed: " + lError));
			if (mIsLoaded)
				InterstitialAdDidLoad?.Invoke();
			else
				InterstitialAdDidFailWithError?.Invoke(lError);
		}

		public bool Show()
		{
			if (!mIsLoaded)
			{
				UnityEngine.Debug.Log("Audience Network interstitial " + mPlacementId + " not loaded, nothing shown");
				return false;
			}
			UnityEngine.Debug.Log("Audience Network interstitial shown: " + mPlacementId);
			mIsLoaded = false;
			// Impression and close are raised at once inside Show; in the SDK,
			// InterstitialAdDidClose comes only when the user dismisses the ad.
			InterstitialAdWillLogImpression?.Invoke();
			InterstitialAdDidClose?.Invoke();
			return true;
		}

		public void Dispose()
		{
			mIsLoaded = false;
		}
	}

	public class RewardedVideoAd
	{
	}
}
