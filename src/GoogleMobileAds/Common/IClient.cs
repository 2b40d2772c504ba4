/*
 * Declares two client contracts: one loads ads from a request and raises events on failure or on a
 * loaded custom native template ad, the other reads that ad's assets by key and reports clicks and
 * impressions.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
namespace GoogleMobileAds.Common
{
	public interface IAdLoaderClient
	{
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		void LoadAd(AdRequest request);
	}
	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId();

		byte[] GetImageByteArray(string key);

		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();
	}
}
