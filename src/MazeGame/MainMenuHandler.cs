/*
 * Drives the main menu. Start subscribes to the entry/exit dialog's events after a short delay,
 * sets the sound icon from the shared sound flag and updates the gift button. Dialog answers set
 * that flag, start the music and open the rate-us dialog. ButtonClicked maps integer button IDs to
 * scenes, plugin calls and the sound toggle. Escape presses go through a coroutine that closes the
 * topmost open dialog or leaves the menu, and repeat presses are ignored for 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

namespace MazeGame
{
	public class MainMenuHandler : MonoBehaviour 
	{
		
		#region CONSTANTS
		const int BUTTON_PLAY = 1;
		const int BUTTON_SOUND = 2;
		const int BUTTON_FACEBOOK = 3;
		const int BUTTON_SHARE = 4;
		const int BUTTON_RATE_US = 5;
		const int BUTTON_SETTING = 7;
		const int BUTTON_FEEDBACK = 9;
		const int BUTTON_SCORE = 6;
		const int BUTTON_MORE_APP = 10;
		#endregion


		bool mIsEscape = true;

		// Use this for initialization
		void Start () 
		{
			// The subscription happens 0.1 seconds after Start, so dialog events raised before
			// then are not received here.
			StartCoroutine(RegisterEvents());

			if(EntryExitDialogHandler.mIsSoundEnable)
			{
			  AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","MazeGame/buttons/Volume-On");
			}
			else
			{
				AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","MazeGame/buttons/Volume-Off");
			}  
			RequestElnonorAdsFull.GetInstance().ShowHideGiftButton();
		}
		
		public IEnumerator RegisterEvents() {
			yield return new WaitForSeconds (0.1f);
			EntryExitDialogHandler._OnEntryButtonClickEvent += new EntryExitDialogHandler.ButtonsClickedDelegate (HandleEntryDialogEvents);
        }

		/// <summary>
		/// Yes turns sound on and starts looping clip 0, No turns it off, and both then show the
		/// rate-us dialog. The banner is hidden while the dialog is showing. An ad click is passed
		/// to the object tagged textureloadertag.
		/// </summary>
		public void HandleEntryDialogEvents(EntryExitDialogHandler.EEntryExitEvent aEvents)
		{
			switch (aEvents) {

			case EntryExitDialogHandler.EEntryExitEvent.EButtonYes: 

				RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
				EntryExitDialogHandler.mIsSoundEnable = true;
				GameObject.Find("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler>().PlayBackgroundMusic(0,true);
                
				if(EntryExitDialogHandler.mIsSoundEnable)
				{
					AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","MazeGame/buttons/Volume-On");
				}
				else
				{
					AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","MazeGame/buttons/Volume-Off");
				}
                
                RateUsHandler._mRateUsEvent+=new RateUsHandler.handleRateUsDelegates(HandleRateUsDelegates);
				RateUsHandler.GetInstance().showRateUsDialog();

				break;
			case EntryExitDialogHandler.EEntryExitEvent.EButtonNo:

				RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
				EntryExitDialogHandler.mIsSoundEnable = false;
                
                RateUsHandler._mRateUsEvent+=new RateUsHandler.handleRateUsDelegates(HandleRateUsDelegates);
				RateUsHandler.GetInstance().showRateUsDialog();

				break;
			case EntryExitDialogHandler.EEntryExitEvent.EShowingDlg: 

				RequestElnonorAdsFull.GetInstance().HideBannerAd();

				break;
			case EntryExitDialogHandler.EEntryExitEvent.EAdsClicked:  
                GameObject lmTextureLoader = GameObject.FindGameObjectWithTag("textureloadertag");
				lmTextureLoader.GetComponent<TextureLoader>().OpenUrlOnClick();
				break;
			}
		}

		public void HandleRateUsDelegates(RateUsHandler.ERateUsHandler aEventId)
		{
		}
		
		IEnumerator HandleEscapeKey()
		{ 
			// Escape stays blocked until the 0.3-second wait ends, so a held or repeated key
			// handles only one dialog at a time.
			mIsEscape = false;
			// The checks run in priority order: entry/exit dialog, rate-us dialog, leaderboard,
			// and only then the exit scene.
			if(EntryExitDialogHandler.mGameObjectStatic.activeSelf){
				AlertHandlerPlugin.GetInstance ().ExitAppp ();
			}else if(RateUsHandler.mRateUsHandler.activeSelf){
				RateUsHandler.mRateUsHandler.SetActive(false);
			}else if(ScoreModuleHandler.mDialogLeaderBoard.activeSelf){
				ScoreModuleHandler.mDialogLeaderBoard.SetActive(false);
				// This pairs with the HideBannerAd call made when the leaderboard opens.
				RequestElnonorAdsFull.GetInstance ().ShowBannerAds (false);
			}
			else{ 
				 Application.LoadLevel("Exit_Scene");
			}
			yield return new WaitForSeconds(0.3f);
			mIsEscape = true;
		}

		// Update is called once per frame
		void Update ()
		{

			if (Input.GetKeyDown (KeyCode.Escape) && mIsEscape) {
				StartCoroutine(HandleEscapeKey());
			}
		}

		public void ButtonClicked(int aButtonId)
		{
			// Every button plays one-shot clip 0 before its action runs.
			GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot(0);

			switch(aButtonId)
			{
			case BUTTON_SETTING:
				AlertHandlerPlugin.ShowSettingsMenu();
				break;
			case BUTTON_FEEDBACK:
				AlertHandlerPlugin.GetInstance().sendEmail();
				break;
			case BUTTON_PLAY:
				Application.LoadLevel("Maze_Selection_Scene");
				break;
			case BUTTON_SOUND:

				// Music is stopped only when sound was on, before the flag flips.
				if(EntryExitDialogHandler.mIsSoundEnable){
					GameObject.Find("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler>().StopBackgroundMusic();
				}
				
                EntryExitDialogHandler.mIsSoundEnable = !EntryExitDialogHandler.mIsSoundEnable;

				if(EntryExitDialogHandler.mIsSoundEnable)
				{
					AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","MazeGame/buttons/Volume-On");
				}
				else
				{
					AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","MazeGame/buttons/Volume-Off");
				}
				
				// PlayBackgroundMusic returns at once when the flag is now off, so this call
				// starts clip 0 only when sound has just been turned on.
				GameObject.Find("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler>().PlayBackgroundMusic(0,true);
				break;
			case BUTTON_MORE_APP:
				AlertHandlerPlugin.GetInstance().OpenMoreAppsPage();
				break;
			case BUTTON_RATE_US:
				AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName());
			    break;
			    
			case BUTTON_SHARE:

				AlertHandlerPlugin.GetInstance().shareApp();

				break;
			case BUTTON_SCORE:      
                ScoreModuleHandler.mDialogLeaderBoard.SetActive(true);
                ScoreModuleHandler.GetInstance().showScoreScreen("Maze_Game");
                // The banner is hidden only if the leaderboard is still active after
                // showScoreScreen returns.
                if(ScoreModuleHandler.mDialogLeaderBoard.activeSelf){
				RequestElnonorAdsFull.GetInstance().HideBannerAd();
				}
                break;

            case BUTTON_FACEBOOK:
			AlertHandlerPlugin.GetInstance().OpenUrl("https://www.facebook.com/examplestudio/");
				break;
			}
	    }		
	}
}
