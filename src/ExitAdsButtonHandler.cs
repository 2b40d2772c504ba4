/*
 * Shows a full-screen ad on start with the button panel hidden. When the ad closes, it reveals the
 * panel and counts down three seconds before exiting through AlertHandlerPlugin. Pressing Escape
 * exits at once, id 4 from AdsClickHandler exits, and id 5 loads the menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class ExitAdsButtonHandler : MonoBehaviour {


    public static ExitAdsButtonHandler mCurrentGameObject = null;

    private static bool mIsExit = false;

    private static bool mShowExitScreen = false;

    private GameObject mButtonPanel = null;

    private string mBackSceneName = "Main_Menu_Scene";



    // Use this for initialization
    void Start () {
		
        if (mButtonPanel == null)
        {
            mButtonPanel = GameObject.Find("ButtonPanel");
        }

        // The panel stays hidden until the ad's close callback turns it on.
        mButtonPanel.SetActive(false);

        mCurrentGameObject = this;

        ShowExitAds();
	}

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            AlertHandlerPlugin.GetInstance().ExitAppp();
        }
    }
    public void AdsClickHandler(int aIndex)
    {
        switch (aIndex)
        {
            case 0:
            case 1:
            case 2:
            break;

            case 4:

				AlertHandlerPlugin.GetInstance().ExitAppp();

            break;
			
			case 5:
				Application.LoadLevel(mBackSceneName);
				break;

			
		}
		
    }

	/// <summary>
	/// With counter 3 it shows "3 Seconds", then "2 Seconds", then "1 Second", one second apart;
	/// after the third wait counter reaches 0 and the app exits.
	/// </summary>
	static IEnumerator ExitHandler()
	{
	
		int counter  = 3;
		
		//wait for 3 seconds and exit from curent scene
		
		while(counter >= 1)
		{	
			if(counter > 1)
			{
				GameObject.Find("ExitCounter").GetComponent<Text>().text = "Exiting in "+counter+" Seconds";
			}
			else
			{
				GameObject.Find("ExitCounter").GetComponent<Text>().text = "Exiting in "+counter+" Second";
			}

			counter--;

			yield return new WaitForSeconds(1);

			if(counter == 0){
				AlertHandlerPlugin.GetInstance().ExitAppp();
			}
		}
		
	}

    private void ShowExitAds()
    {
		RequestElnonorAdsFull.mIsAdsShown = false;
		// Each call adds another anonymous handler that captures this instance and its panel.
		RequestElnonorAdsFull._mClosedAd += delegate () {
			mButtonPanel.SetActive(true);
			StartCoroutine(ExitHandler());
		};
		RequestElnonorAdsFull.GetInstance ().ShowInterstitial (1);
    }
}
