/*
 * Runs the game from start-up, one fact per job. Each test builds a new Game and sends it host
 * commands through Do, such as wait, tap, hold, type, key, load and set. It then checks the
 * returned log text, the active scene in Engine, texts and active states looked up through Game,
 * and values kept in static handlers or PlayerPrefs. Call runs one action and returns only what
 * that action logged, so a single ad call can be checked on its own. Most jobs start with "wait
 * 1", which lets start-up reach the main menu.
 */
using System.Collections.Generic;
using MazeGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, each from the start of the game, through the host's commands.</summary>
public class JobTests
{
	[Fact]
	public void Job01_StartRegistersNotificationAppliesAdsStatusAndOpensMenu()
	{
		// One second of start-up is enough to register a notification, apply the server's ads
		// status and open the menu. With Game.Server's default answer, the ids and the show
		// percentage of 5 differ from the ElnonorAdsId defaults that RuleTests gets for status 4
		// or for no answer, and the file is not paid.
		Game lGame = new Game();
		string lOut = lGame.Do("wait 1");
		Assert.Contains("notify(1", lOut);
		Assert.Equal("Main_Menu_Scene", Engine.ActiveScene);
		Assert.Equal("ca-app-pub-3940256099942544/1033173712", StartAdsHandler.GetGoogleId());
		Assert.Equal("1234567890_1234567890", StartAdsHandler.GetFacebookId());
		Assert.Equal(5, StartAdsHandler.GetGoogleShowPercentage());
		Assert.False(StartAdsHandler.IsFilePaid());
	}

	[Fact]
	public void Job02_FirstInterstitialShowsThenMenu()
	{
		Game lGame = new Game();
		// mIsTestEnable is set before the first wait, so the start-up interstitial already uses
		// the test unit id, and the menu still opens after it.
		string lOut = lGame.Do("set StartAdsHandler StartAdsHandler mIsTestEnable true", "wait 1");
		Assert.Contains("AdMob interstitial shown: " + ElnonorAdsId.GOOGLE_INTERESTITIAL_TEST, lOut);
		Assert.Equal("Main_Menu_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void Job03_BannersShowAndHide()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// Passing true puts the small banner at the top. The large banner takes its unit id from
		// the GOOGLE_BANNER_ID preference, which is set just before the call, and false places it
		// at the bottom as a SmartBanner.
		Assert.Contains("shown at Top (Banner)", lGame.Call(() => Game.Ads.ShowBannerAds(true)));
		Assert.Contains("hidden", lGame.Call(() => Game.Ads.HideBannerAd()));
		PlayerPrefs.SetString("GOOGLE_BANNER_ID", "ca-app-pub-1/2");
		Assert.Contains("ca-app-pub-1/2 shown at Bottom (SmartBanner)", lGame.Call(() => Game.Ads.ShowLargeBannerAds(false)));
		Assert.Contains("hidden", lGame.Call(() => Game.Ads.HideLargeBannerAd()));
	}

	[Fact]
	public void Job04_EntryDialogAsksForSoundWithPromotionPicture()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// The entry dialog first asks about sound. Its promotion picture is named after the
		// promoted package, and tapping the picture opens that package's store page.
		Assert.Equal("Sound Option", Game.Text("titleText"));
		Assert.EndsWith("com.example.puzzle.png", GameObject.Find("elnonor_ads_image").GetComponent<Image>().sprite.name);
		Assert.Contains("OpenURL: market://details?id=com.example.puzzle", lGame.Do("tap elnonor_ads_image"));
		// Yes turns sound on, starts the menu music and replaces the entry dialog with the rate-us
		// dialog.
		string lOut = lGame.Do("tap YesButton");
		Assert.True(EntryExitDialogHandler.mIsSoundEnable);
		Assert.Contains("play menu_music", lOut);
		Assert.False(Game.Active("EntryExitDialog"));
		Assert.True(Game.Active("RateUsDialog"));
	}

	[Fact]
	public void Job05_ExitDialogVariantReportsToItsSubscriber()
	{
		Game lGame = new Game();
		// No declines sound and Later closes the rate-us dialog, which leaves the plain menu open.
		lGame.Do("wait 1", "tap NoButton", "tap LaterButton");
		List<EntryExitDialogHandler.EEntryExitEvent> lEvents = new List<EntryExitDialogHandler.EEntryExitEvent>();
		// The subscription is made after start-up, so it records only the exit variant's events:
		// showing the dialog, then the exit tap reported as EButtonYes.
		EntryExitDialogHandler._OnExitButtonClickEvent += lEvents.Add;
		EntryExitDialogHandler.mGameObjectStatic.GetComponent<EntryExitDialogHandler>().ShowExitDialog();
		Assert.Equal("Do you want to exit?", Game.Text("messageText"));
		// The exit variant hides the sound buttons and shows its own question.
		Assert.False(Game.Active("SoundOnOffButtons"));
		lGame.Do("tap ExitButton");
		Assert.Equal(new[] { EntryExitDialogHandler.EEntryExitEvent.EShowingDlg, EntryExitDialogHandler.EEntryExitEvent.EButtonYes }, lEvents);
		Assert.False(Game.Active("EntryExitDialog"));
	}

	[Fact]
	public void Job06_MenuButtonsReachDeviceStoreAndScenes()
	{
		Game lGame = new Game();
		lGame.Do("wait 1", "tap NoButton", "tap LaterButton");
		// Each menu button leaves a distinct trace: a page URL, an Android send intent for
		// sharing, the store page, an app-details settings intent, a mail link, and a store
		// search.
		string lOut = lGame.Do("tap FacebookButton", "tap ShareButton", "tap RateUsButton", "tap SettingButton", "tap FeedbackButton", "tap MoreAppsButton");
		Assert.Contains("OpenURL: https://www.facebook.com/examplestudio/", lOut);
		Assert.Contains("\"android.intent.action.SEND\"", lOut);
		Assert.Contains("OpenURL: market://details?id=com.example.mazegame", lOut);
		Assert.Contains("APPLICATION_DETAILS_SETTINGS", lOut);
		Assert.Contains("mailto:", lOut);
		Assert.Contains("OpenURL: market://search", lOut);
		// Sound was declined at start-up, so one tap turns it on and switches the icon to
		// Volume-On.
		lGame.Do("tap SoundButton");
		Assert.Equal("MazeGame/buttons/Volume-On", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
		lGame.Do("tap PlayButton");
		Assert.Equal("Maze_Selection_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void Job07_SoundsObeyTheSoundSetting()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// While sound is declined, neither the click one-shot nor the menu music plays. After
		// SoundButton turns sound on, the music starts and the next tap clicks.
		string lOff = lGame.Do("tap NoButton", "tap LaterButton", "tap ShareButton");
		Assert.DoesNotContain("one shot", lOff);
		Assert.DoesNotContain("play menu_music", lOff);
		string lOn = lGame.Do("tap SoundButton", "tap ShareButton");
		Assert.Contains("play menu_music", lOn);
		Assert.Contains("one shot click", lOn);
	}

	[Fact]
	public void Job08_RateUsOpensStoreReportsAndStaysClosedOnceRated()
	{
		Game lGame = new Game();
		// Tapping Yes goes straight to the rate-us dialog, which is left open for the tap below.
		lGame.Do("wait 1", "tap YesButton");
		List<RateUsHandler.ERateUsHandler> lChoices = new List<RateUsHandler.ERateUsHandler>();
		RateUsHandler._mRateUsEvent += lChoices.Add;
		Assert.Contains("OpenURL: market://details?id=com.example.mazegame", lGame.Do("tap RateNowButton"));
		Assert.Equal(new[] { RateUsHandler.ERateUsHandler.ERateNow }, lChoices);
		// Once rate-now has been chosen, asking for the dialog again leaves it hidden.
		RateUsHandler.GetInstance().showRateUsDialog();
		Assert.False(Game.Active("RateUsDialog"));
	}

	[Fact]
	public void Job09_SubmittedScoreIsListedAndShownAsBest()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		lGame.CompleteEasyLevel();
		// The short wait lets the submit request finish. The stored row keeps the game name, the
		// player name and the score in columns 0, 1 and 3.
		lGame.Do("tap SubmitButton", "type NameInputField Ann", "tap SubmitScoreButton", "wait 0.2");
		Assert.Equal(new[] { "Maze_Game", "Ann", "15" }, new[] { Game.Server.Scores[0][0], Game.Server.Scores[0][1], Game.Server.Scores[0][3] });
		Assert.False(Game.Active("SubmitScoreDialog"));
		// Leaderboard lines are numbered and begin with the player's name.
		lGame.Do("tap HomeButton", "wait 2", "tap ScoreButton", "wait 0.2");
		Assert.StartsWith("1. Ann (", Game.Text("LeaderBoardText"));
		// Escape closes the leaderboard. The pause panel of the next easy level then shows the
		// submitted 15 as the best score.
		lGame.Do("key escape", "tap PlayButton", "tap EasyButton", "wait 1", "tap PauseButton");
		Assert.Equal("Best Score: 15", Game.Text("GlobalScoreText"));
	}

	[Fact]
	public void Job10_SelectionPlaysTheModesCurrentLevelAndGoesBack()
	{
		Game lGame = new Game();
		lGame.Do("wait 1", "tap PlayButton");
		// Medium uses Grid_12 and hard uses Grid_16, and both start at level 01.
		string[] lModes = { "MediumButton", "HardButton" }, lGrids = { "Grid_12", "Grid_16" };
		for (int i = 0; i < lModes.Length; i++)
		{
			Assert.DoesNotContain("COMPLETE", lGame.Do("tap " + lModes[i], "wait 2"));
			Assert.True(Game.Active(lGrids[i]));
			Assert.Equal("01", Game.Text("LevelText"));
			// Holding Button_3 for ten seconds finishes level one in either grid. Reloading the
			// selection scene gives each pass the same starting point.
			Assert.Contains("COMPLETE", lGame.Do("hold Button_3 10", "wait 3"));
			lGame.Do("load Maze_Selection_Scene");
		}
		lGame.Do("tap BackButton");
		Assert.Equal("Main_Menu_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void Job11_StarAndGoalCompleteTheLevelAndSaveProgress()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		lGame.CompleteEasyLevel();
		// Finishing the first easy level scores 15 with one star. Both the current and the played
		// level move to 2, and the grade list of 101 entries holds "1" first.
		Assert.Equal("COMPLETE", Game.Text("TitleText"));
		Assert.Equal("15", Game.Text("ScoreText"));
		Assert.True(Game.Active("Star_1"));
		Assert.False(Game.Active("Star_2"));
		Assert.Equal(2, SelectionHandler.GetEasyCurrentLevel());
		Assert.Equal(2, SelectionHandler.GetEasyPlayedLevel());
		Assert.Equal("1", SelectionHandler.GetEasyStarGrade()[0]);
		Assert.Equal(101, SelectionHandler.GetEasyStarGrade().Length);
		// Next loads level 02 and hides the result canvas.
		lGame.Do("tap NextButton", "wait 1");
		Assert.Equal("02", Game.Text("LevelText"));
		Assert.False(Game.Active("GameOverPassCanvas"));
	}

	[Fact]
	public void Job12_ExitSceneCountsDownAndQuits()
	{
		Game lGame = new Game();
		lGame.Do("wait 1", "tap NoButton", "tap LaterButton", "key escape");
		// Escape on the plain menu opens the exit scene, which counts down once a second and uses
		// the singular for the last second.
		Assert.Equal("Exiting in 3 Seconds", Game.Text("ExitCounter"));
		lGame.Do("wait 1");
		Assert.Equal("Exiting in 2 Seconds", Game.Text("ExitCounter"));
		lGame.Do("wait 1");
		Assert.Equal("Exiting in 1 Second", Game.Text("ExitCounter"));
		// The extra tenth of a second keeps the final wait clear of the moment the quit fires.
		Assert.Contains("Application.Quit", lGame.Do("wait 1.1"));
	}

	[Fact]
	public void Job13_LoadingOverlaysDrawAndLoadTheNextScreen()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// The flags are set directly so that each overlay can be checked frame by frame. The
		// progress overlay draws a half-transparent cover over the 480 by 800 screen, plus one
		// progress frame.
		LoadingProgress._isProgressRuning = true;
		Engine.Frame();
		Assert.Contains("Texture2D at (x:0.0, y:0.0, width:480.0, height:800.0) alpha 0.5", Engine.Draws);
		Assert.Contains(Engine.Draws, d => d.StartsWith("Loading/Progress/"));
		LoadingProgress._isProgressRuning = false;
		// The scene overlay draws its picture fully opaque on one frame and loads _Screen on the
		// next frame.
		InitializeAddHandler._Screen = "Maze_Selection_Scene";
		LoadingScriptOnAdd._isLaodingScene = true;
		Engine.Frame();
		Assert.Contains("Loading/1 at (x:0.0, y:0.0, width:480.0, height:800.0) alpha 1.0", Engine.Draws);
		Engine.Frame();
		Assert.Equal("Maze_Selection_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void Job14_EditorHidesWallsUndoesAndPrintsLevelData()
	{
		Game lGame = new Game();
		// In the editor, Next moves the level from 0 to 01. Holding walls 11 and 2563 hides them,
		// and Print writes the hidden ids joined by '#'.
		lGame.Do("load Hexa_Editor_Scene", "tap NextButton", "wait 0.5", "hold 11 2", "hold 2563 1");
		Assert.Equal("01", Game.Text("LevelText"));
		Assert.Contains("\n11#2563#\n", lGame.Do("tap PrintButton"));
		// Undo removes only the last hidden wall, so 11 is still printed.
		lGame.Do("tap UndoButton");
		Assert.Contains("\n11#\n", lGame.Do("tap PrintButton"));
		// With mIsTest on, five seconds on Button_3 should leave the ball at x 240 + 4 × 2.3 =
		// 249.2, compared to three decimal places.
		lGame.Do("set Test Test mIsTest true", "hold Button_3 5");
		Assert.Equal(240 + 4 * 2.3f, GameObject.Find("Ball").transform.position.x, 3);
	}
}
