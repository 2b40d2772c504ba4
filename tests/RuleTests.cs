/*
 * Checks the rules the jobs depend on: ads status values, the paid full build, interstitial timing
 * and network choice, music restarts, escape handling in each scene, level bounds, blank names and
 * XML lookup. Tests set Game.Server fields, Application fields, PlayerPrefs or public statics
 * before the first wait, so that start-up reads them. Reflection reads the editor's private level
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void AdsStatusThreeBlocksAdsWhileFourAndServerErrorsKeepTheDefaults()
	{
		Game lGame = new Game();
		// Status 3 blocks the file. It then counts as paid, and two banner calls log no banner.
		Game.Server.AdsStatus = "3";
		lGame.Do("wait 1");
		Assert.True(StartAdsHandler.mIsFileIsBlocked);
		Assert.True(StartAdsHandler.IsFilePaid());
		Assert.DoesNotContain("AdMob banner", lGame.Call(() => { Game.Ads.ShowBannerAds(true); Game.Ads.ShowBannerAds(true); }));
		// Status 4 and a server that gives no answer both keep the ElnonorAdsId defaults, and both
		// still reach the menu. null doubles as the marker for no answer.
		foreach (string lStatus in new[] { "4", null })
		{
			lGame = new Game();
			Game.Server.AdsStatus = lStatus;
			Game.Server.NoAnswer = lStatus == null;
			lGame.Do("wait 1");
			Assert.False(StartAdsHandler.IsFilePaid());
			Assert.Equal(ElnonorAdsId.GOOGLE_INTERESTITIAL, StartAdsHandler.GetGoogleId());
			Assert.Equal("Main_Menu_Scene", Engine.ActiveScene);
		}
	}

	[Fact]
	public void FullVersionFromTheStoreIsPaidSkipsAdsAndConfirmsItsInstall()
	{
		Game lGame = new Game();
		// A full-version identifier from the store installer counts as paid. No interstitial shows
		// at start, and exactly one confirmation is sent, built from the installer name plus a
		// suffix.
		Application.identifier = "com.example.mazegamefull";
		Application.installerName = "com.android.vending";
		string lOut = lGame.Do("wait 1");
		Assert.True(StartAdsHandler.IsFilePaid());
		Assert.DoesNotContain("AdMob interstitial", lOut);
		Assert.Equal(new[] { "com.android.vending_pencil_buy" }, Game.Server.Confirmations);
		Assert.Equal("Main_Menu_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void InterstitialBlocksTouchesForTwoSecondsAndSkipsButCallsBackWithinSeven()
	{
		Game lGame = new Game();
		lGame.Do("set StartAdsHandler StartAdsHandler mIsTestEnable true", "wait 1");
		int lClosed = 0;
		RequestElnonorAdsFull._mClosedAd += () => lClosed++;
		// The start-up interstitial showed less than two seconds ago, so this call neither shows
		// an ad nor reports it closed.
		lGame.Call(() => Game.Ads.ShowInterstitial());
		Assert.Equal(0, lClosed);
		// Between two and seven seconds, the call is skipped without showing but still fires
		// _mClosedAd once. After seven seconds in total, the interstitial shows again.
		lGame.Do("wait 2");
		Assert.DoesNotContain("interstitial shown", lGame.Call(() => Game.Ads.ShowInterstitial()));
		Assert.Equal(1, lClosed);
		lGame.Do("wait 5");
		Assert.Contains("AdMob interstitial shown", lGame.Call(() => Game.Ads.ShowInterstitial()));
	}

	[Fact]
	public void InterstitialNetworkFollowsShowPercentageUnlessAudienceNetworkFailed()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// A negative show percentage sends the choice to Audience Network while it has an ad
		// loaded. After the 8-second wait clears the interval, a load that fails on a bad
		// placement id falls back to AdMob.
		StartAdsHandler.mGoogleShowPercentage = -1;
		lGame.Call(() => { Game.Ads.LoadGoogle(); Game.Ads.LoadFacebookAds(); });
		Assert.Contains("Audience Network interstitial shown", lGame.Call(() => Game.Ads.ShowInterstitial()));
		lGame.Do("wait 8");
		StartAdsHandler.SetFacebookId("not_a_placement");
		lGame.Call(() => Game.Ads.LoadFacebookAds());
		Assert.Contains("AdMob interstitial shown", lGame.Call(() => Game.Ads.ShowInterstitial()));
	}

	[Fact]
	public void MusicPlaysOnlyWithSoundAndRestartsOnlyForAnotherTrack()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		BackgroundMusicHandler lMusic = GameObject.Find("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler>();
		lMusic._AudioClips = new[] { new AudioClip("a"), new AudioClip("b") };
		// Sound is still off after start-up, so nothing plays.
		Assert.DoesNotContain("play", lGame.Call(() => lMusic.PlayBackgroundMusic(0, true)));
		EntryExitDialogHandler.mIsSoundEnable = true;
		// Once sound is on, repeating the same index logs nothing, and a new index stops the old
		// clip before playing the new one.
		Assert.Contains("play a", lGame.Call(() => lMusic.PlayBackgroundMusic(0, true)));
		Assert.Equal(string.Empty, lGame.Call(() => lMusic.PlayBackgroundMusic(0, true)));
		string lOut = lGame.Call(() => lMusic.PlayBackgroundMusic(1, true));
		Assert.Contains("stop a", lOut);
		Assert.Contains("play b", lOut);
	}

	[Fact]
	public void GameEscapeClosesSubmitThenLeavesPopupAndRestartReplaysTheLevel()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		lGame.CompleteEasyLevel();
		// Escape closes the submit dialog but leaves the result popup open, and Restart replays
		// level 01.
		lGame.Do("tap SubmitButton", "key escape", "wait 0.3");
		Assert.False(Game.Active("SubmitScoreDialog"));
		Assert.True(Game.Active("GameOverPassCanvas"));
		lGame.Do("tap RestartButton", "wait 1");
		Assert.Equal("01", Game.Text("LevelText"));
		// Escape during play opens the pause panel, where held movement input does not move the
		// player until Resume.
		lGame.Do("key escape", "wait 0.3");
		Assert.Equal("GAME PAUSE", Game.Text("TitleText"));
		Vector3 lAt = GameObject.Find("Player").transform.position;
		lGame.Do("hold Button_3 5");
		Assert.Equal(lAt, GameObject.Find("Player").transform.position);
		lGame.Do("tap ResumeButton");
		Assert.False(Game.Active("GameOverPassCanvas"));
		// Escape on the panel opened by PauseButton leaves for the selection scene.
		lGame.Do("tap PauseButton", "wait 0.3", "key escape");
		Assert.Equal("Maze_Selection_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void FinishingLevelHundredStartsTheModeAgainAtLevelOne()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// The preference sets the current level to 100 as a string. Completing that level wraps
		// easy mode back to 01.
		PlayerPrefs.SetString("EASY_CURRENT_LEVEL", "100");
		lGame.CompleteEasyLevel();
		lGame.Do("key escape", "wait 0.3", "tap EasyButton", "wait 1");
		Assert.Equal("01", Game.Text("LevelText"));
	}

	[Fact]
	public void SubmitRefusesAnEmptyName()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		lGame.CompleteEasyLevel();
		// A blank name is refused with a message, the dialog stays open and no score reaches the
		// server.
		string lOut = lGame.Do("tap SubmitButton", "type NameInputField  ", "tap SubmitScoreButton", "wait 0.2");
		Assert.Contains("\"Please enter your name\"", lOut);
		Assert.True(Game.Active("SubmitScoreDialog"));
		Assert.Empty(Game.Server.Scores);
	}

	[Fact]
	public void MenuEscapeQuitsFromDialogClosesRateUsThenLeaderboardElseExits()
	{
		Game lGame = new Game();
		lGame.Do("wait 1");
		// Escape while the entry dialog is open quits at once. QuitRequested is then cleared for
		// the steps that follow.
		Assert.Contains("Application.Quit", lGame.Do("key escape"));
		Engine.QuitRequested = false;
		// Later escapes close the rate-us dialog first, then the leaderboard. Escape loads the
		// exit scene only when no dialog is open.
		lGame.Do("tap NoButton", "wait 0.3", "key escape", "wait 0.3");
		Assert.False(Game.Active("RateUsDialog"));
		lGame.Do("tap ScoreButton", "wait 0.3", "key escape", "wait 0.3");
		Assert.False(Game.Active("LeaderBoardDialog"));
		lGame.Do("key escape");
		Assert.Equal("Exit_Scene", Engine.ActiveScene);
	}

	[Fact]
	public void ExitSceneBackReturnsToMenuAndQuitQuits()
	{
		Game lGame = new Game();
		lGame.Do("wait 1", "load Exit_Scene", "tap BackButton");
		Assert.Equal("Main_Menu_Scene", Engine.ActiveScene);
		Assert.Contains("Application.Quit", lGame.Do("wait 2", "load Exit_Scene", "tap QuitButton"));
	}

	[Fact]
	public void EditorLevelStaysWithinZeroToHundred()
	{
		Game lGame = new Game();
		// mNo is private, so reflection reads it. Previous at 0 stays at 0, and Next at 100 stays
		// at 100 without loading a level, so no "Ready!" trace is logged.
		FieldInfo lNo = typeof(Test).GetField("mNo", BindingFlags.Instance | BindingFlags.NonPublic);
		lGame.Do("load Hexa_Editor_Scene", "tap PreviousButton");
		Test lTest = GameObject.Find("Test").GetComponent<Test>();
		Assert.Equal(0, lNo.GetValue(lTest));
		Assert.DoesNotContain("Ready!", lGame.Do("set Test Test mNo 100", "tap NextButton", "wait 0.5"));
		Assert.Equal(100, lNo.GetValue(lTest));
	}

	[Fact]
	public void XmlValueIsTheFirstElementsTextOrEmpty()
	{
		// Only the first matching element's text is returned, 5 and not 7, and an absent tag gives
		// an empty string.
		Assert.Equal("5", AlertHandlerPlugin.LoadParsedXmlAndGetValue("ShowPerc", "<ads><ShowPerc>5</ShowPerc><ShowPerc>7</ShowPerc></ads>"));
		Assert.Equal(string.Empty, AlertHandlerPlugin.LoadParsedXmlAndGetValue("FbUnitId", "<ads><ShowPerc>5</ShowPerc></ads>"));
	}
}
