/*
 * Declares shared types for the ad bridge layer: the kinds of native ad, a settings contract for
 * test devices, URL prefix and child-directed flag, callback delegates for banner, interstitial,
 * native and rewarded video events, and banner size and placement choices.
 */
using UnityEngine;
namespace AudienceNetwork
{
	internal enum NativeAdType
	{
		
		NativeAd,
		
		NativeBannerAd
	}
	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);
		
		void setUrlPrefix(string urlPrefix);
		
		void setIsChildDirected(bool childDirected);
	}
	/// <summary>
	/// Each ad kind has internal delegates that carry an int uniqueId naming the ad instance,
	/// beside public ones without it; error variants add a message string.
	/// </summary>
	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
	public delegate void FBAdViewBridgeCallback();
	public delegate void FBAdViewBridgeErrorCallback(string error);
	public delegate void FBInterstitialAdBridgeCallback();
	public delegate void FBInterstitialAdBridgeErrorCallback(string error);
	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
	public delegate void FBNativeAdBridgeCallback();
	public delegate void FBNativeAdBridgeErrorCallback(string error);
	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
	public delegate void FBRewardedVideoAdBridgeCallback();
	public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);
	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
	internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
	public enum AdSize
	{
		
		BANNER_HEIGHT_50,
		
		BANNER_HEIGHT_90,
		
		RECTANGLE_HEIGHT_250
	}
	public enum AdPosition
	{
		
		CUSTOM,
		
		TOP,
		
		BOTTOM
	}
}
