/*
 * Holds ad identifiers as mutable static strings, with the production ones still set to
 * placeholder text, and wraps one notification registration call.
 */
using UnityEngine;

public class ElnonorAdsId {

	public static string APP_ID = "YOUR_ADMOB_APP_ID";
	public static string FACEBOOK_ID = "YOUR_FACEBOOK_PLACEMENT_ID";
	public static string GOOGLE_INTERESTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";
	public static string GOOGLE_BANNER = "YOUR_ADMOB_BANNER_ID";

	/// <summary>
	/// Test IDs sit beside the production fields; nothing in this class chooses between them.
	/// </summary>
	public static string GOOGLE_BANNER_TEST = "ca-app-pub-3940256099942544/6300978111";
	public static string GOOGLE_INTERESTITIAL_TEST = "ca-app-pub-3940256099942544/1033173712";
	public static void registerNotification() {

		// The same message string fills the second and third arguments.
		AlertHandlerPlugin.RegisterNotification("Truth or Dare Challenge!","Want to play love apps?","Want to play love apps?","1");
	}


}
