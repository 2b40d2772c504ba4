/*
 * Declares a MonoBehaviour whose static fields hold a screen name, two server URL prefixes and
 * flag and timing values; its Unity callbacks have empty bodies.
 */
using UnityEngine;
using System;

public class InitializeAddHandler : MonoBehaviour {

	public static string _Screen = String.Empty;

	/// <summary>
	/// Ends with "p=", so the caller appends the query value directly.
	/// </summary>
	public static string URL_TO_GET_INSTALLER_NAME = "http://www.app-backend.example/full_file_ads/get_installer_name.php?p=";

	/// <summary>
	/// Ends with an empty capp parameter, to be completed by appending.
	/// </summary>
	public static string URL_TO_HIT_ON_SERVER = "http://www.app-backend.example/app_content_v2/promotion/installed_confirmation.php?papp=com.example.rhymes_storystore&ccode=91&platform=android&capp=";


	public static int mBeginingTiming = 1;

	public static bool mHandlerPaidAppVersion = false;

	public static bool mIsApplicationFullVersion = false;

	void Awake () {

	}

	void GetGoogleRequest(){
	}
	
	// Update is called once per frame
	void Update () {
	

		try{
		}catch(Exception e){
		}
	}
}
