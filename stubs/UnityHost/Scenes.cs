// Stand-in for the game's Unity scenes and prefabs: builds each in code with the objects, tags,
// components and button wiring that the scripts look up.
using System;
using System.Reflection;
using MazeGame;
using UnityEngine;
using UnityEngine.UI;

namespace UnityHost
{
	/// <summary>
	/// Scenes and prefabs are built in code by the builders registered here, whereas Unity loads
	/// them from scene and prefab assets.
	/// </summary>
	public static class Scenes
	{
		static readonly Vector2 CENTRE = new Vector2(240, 400);

		/// <summary>Registers every scene builder and prefab with the engine.</summary>
		public static void Register()
		{
			Engine.Scenes["Start_Scene"] = StartScene;
			Engine.Scenes["Main_Menu_Scene"] = MainMenuScene;
			Engine.Scenes["Maze_Selection_Scene"] = SelectionScene;
			Engine.Scenes["Maze_Game_Scene"] = GameScene;
			Engine.Scenes["Exit_Scene"] = ExitScene;
			Engine.Scenes["Hexa_Editor_Scene"] = EditorScene;
			foreach (int lN in new[] { 8, 12, 16 }) Engine.AddPrefab("MazeGame/prefebs/Grid_" + lN, Grid(lN));
			Engine.AddPrefab("MazeGame/prefebs/HexaGrid_16", HexaGrid());
			GameObject lStar = Make("Star", null, Vector2.zero, typeof(CircleCollider2D), typeof(Image));
			Engine.AddPrefab("MazeGame/prefebs/Star", lStar);
		}

		static GameObject Make(string aName, GameObject aParent, Vector2 aPosition, params Type[] aTypes)
		{
			GameObject lObj = new GameObject(aName, typeof(RectTransform));
			lObj.transform.SetParent(aParent == null ? null : aParent.transform);
			((RectTransform)lObj.transform).anchoredPosition = aPosition;
			foreach (Type lType in aTypes) lObj.AddComponent(lType);
			return lObj;
		}

		static GameObject Button(string aName, GameObject aParent, Vector2 aPosition, Action aOnClick)
		{
			GameObject lObj = Make(aName, aParent, aPosition, typeof(Image), typeof(Button));
			lObj.GetComponent<Button>().onClick.AddListener(aOnClick);
			return lObj;
		}

		static GameObject Audio(string aName, params string[] aClips)
		{
			GameObject lObj = Make(aName, null, Vector2.zero, typeof(AudioSource));
			AudioClip[] lClips = Array.ConvertAll(aClips, c => new AudioClip(c));
			if (aName == "AudioSourceBackgroundMusic") lObj.AddComponent<BackgroundMusicHandler>()._AudioClips = lClips;
			else lObj.AddComponent<OneShotAudioPlayer>().mAudioClips = lClips;
			return lObj;
		}

		/// <summary>"Button_1"…"Button_4" (left, up, right, down): colliders below the grid that the
		/// scripts find with Physics2D.OverlapPoint at the mouse position.</summary>
		static void ArrowButtons(GameObject aCanvas)
		{
			Vector2[] lArrows = { new Vector2(-100, -300), new Vector2(0, -250), new Vector2(100, -300), new Vector2(0, -350) };
			for (int i = 0; i < 4; i++) Make("Button_" + (i + 1), aCanvas, lArrows[i], typeof(Image), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(80, 40);
		}

		/// <summary>Sets a serialized field, as Unity's inspector does before the first frame.</summary>
		public static void Inspect(Component aComponent, string aField, object aValue)
		{
			// Sets the field by reflection at the moment of the call, converting a string value
			// with Convert.ChangeType. Unity instead fills serialized fields from the saved scene
			// when the object loads.
			FieldInfo lField = aComponent.GetType().GetField(aField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			lField.SetValue(aComponent, aValue is string lS && lField.FieldType != typeof(string) ? Convert.ChangeType(lS, lField.FieldType) : aValue);
		}

		static void StartScene()
		{
			Make("StartAdsHandler", null, Vector2.zero, typeof(StartAdsHandler));
			Make("ElnonorAdsHandler", null, Vector2.zero, typeof(RequestElnonorAdsFull));
			Make("loadingImage", null, CENTRE, typeof(Image));
			Make("LoadingScreen", null, Vector2.zero, typeof(LoadingScreen));
		}

		static void MainMenuScene()
		{
			GameObject lCanvas = Make("MenuCanvas", null, CENTRE);
			MainMenuHandler lMenu = Make("MainMenuHandler", null, Vector2.zero, typeof(MainMenuHandler)).GetComponent<MainMenuHandler>();
			string[] lButtons = { "PlayButton", "SoundButton", "FacebookButton", "ShareButton", "RateUsButton", "ScoreButton", "SettingButton", null, "FeedbackButton", "MoreAppsButton" };
			for (int i = 0; i < lButtons.Length; i++)
			{
				int lId = i + 1;
				if (lButtons[i] != null) Button(lButtons[i], lCanvas, new Vector2(0, 200 - 40 * i), () => lMenu.ButtonClicked(lId));
			}
			Make("GiftButton", lCanvas, new Vector2(180, 300), typeof(Image));

			GameObject lDialog = Make("EntryExitDialog", lCanvas, Vector2.zero, typeof(EntryExitDialogHandler));
			EntryExitDialogHandler lHandler = lDialog.GetComponent<EntryExitDialogHandler>();
			GameObject lPanel = Make("entryExitPanel", lDialog, Vector2.zero, typeof(Animator));
			Make("titleText", lPanel, new Vector2(0, 150), typeof(Text));
			Make("messageText", lPanel, new Vector2(0, 100), typeof(Text));
			Button("elnonor_ads_image", lPanel, Vector2.zero, () => lHandler.ButtonClikced(EntryExitDialogHandler.BUTTON_OPEN_AD)).tag = "elnonor_ads_image_tag";
			GameObject lSound = Make("SoundOnOffButtons", lPanel, new Vector2(0, -150));
			Button("YesButton", lSound, new Vector2(-60, 0), () => lHandler.ButtonClikced(EntryExitDialogHandler.BUTTON_YES));
			Button("NoButton", lSound, new Vector2(60, 0), () => lHandler.ButtonClikced(EntryExitDialogHandler.BUTTON_NO));
			GameObject lExit = Make("ExitCancelButtons", lPanel, new Vector2(0, -150));
			Button("ExitButton", lExit, new Vector2(-60, 0), () => lHandler.ButtonClikcedExit(EntryExitDialogHandler.BUTTON_YES));
			Button("CancelButton", lExit, new Vector2(60, 0), () => lHandler.ButtonClikcedExit(EntryExitDialogHandler.BUTTON_NO));

			Make("textureloader", null, Vector2.zero, typeof(TextureLoader)).tag = "textureloadertag";
			Audio("AudioSourceBackgroundMusic", "menu_music");
			Audio("OneShotAudioPlayer", "click");

			GameObject lRateUs = Make("RateUsDialog", lCanvas, Vector2.zero, typeof(RateUsHandler));
			Button("RateNowButton", lRateUs, new Vector2(-60, -100), () => lRateUs.GetComponent<RateUsHandler>().ButtonClicked(1));
			Button("LaterButton", lRateUs, new Vector2(60, -100), () => lRateUs.GetComponent<RateUsHandler>().ButtonClicked(2));
			lRateUs.SetActive(false);
			GameObject lBoard = Make("LeaderBoardDialog", lCanvas, Vector2.zero, typeof(ScoreModuleHandler));
			Make("LeaderBoardText", lBoard, Vector2.zero, typeof(Text));
			Button("CloseButton", lBoard, new Vector2(0, -200), () => lBoard.GetComponent<ScoreModuleHandler>().ButtonClicked(1));
			lBoard.SetActive(false);

			Inspect(Make("LoadingScriptOnAdd", null, Vector2.zero, typeof(LoadingScriptOnAdd)).GetComponent<LoadingScriptOnAdd>(), "_TextureBg", Resources.Load("Loading/1", typeof(Texture2D)));
			Make("LoadingProgress", null, Vector2.zero, typeof(LoadingProgress));
		}

		static void SelectionScene()
		{
			SelectionHandler lSelection = Make("SelectionHandler", null, CENTRE, typeof(SelectionHandler)).GetComponent<SelectionHandler>();
			string[] lButtons = { "EasyButton", "MediumButton", "HardButton", "BackButton" };
			for (int i = 0; i < lButtons.Length; i++)
			{
				int lId = i + 1;
				Button(lButtons[i], lSelection.gameObject, new Vector2(0, 100 - 60 * i), () => lSelection.ButtonClicked(lId));
			}
		}

		static void GameScene()
		{
			GameObject lCanvas = Make("GameCanvas", null, CENTRE);
			MazeGamePlayHandler lGame = Make("MazeGamePlayHandler", null, Vector2.zero, typeof(MazeGamePlayHandler)).GetComponent<MazeGamePlayHandler>();
			Make("Player", lCanvas, Vector2.zero, typeof(Image), typeof(CircleCollider2D), typeof(PlayerTriggerHandler));
			ArrowButtons(lCanvas);
			Make("LevelText", lCanvas, new Vector2(-150, 370), typeof(Text));
			Make("ScoreText", lCanvas, new Vector2(150, 370), typeof(Text));
			Button("PauseButton", lCanvas, new Vector2(200, 330), () => lGame.ButtonClicked(3));
			Make("RefreshImage", lCanvas, Vector2.zero, typeof(Image));
			GameObject lAnim = Make("LevelCompleteAnimImage", lCanvas, Vector2.zero, typeof(Image), typeof(Animator), typeof(AnimationEventHandler));
			lAnim.GetComponent<Animator>().eventFunction = "AnimationOverHandler";

			GameObject lPopup = Make("GameOverPassCanvas", lCanvas, Vector2.zero);
			GameObject lStars = Make("StarsPanel", lPopup, new Vector2(0, 120));
			for (int i = 1; i <= 3; i++) Make("Star_" + i, lStars, new Vector2(60 * i - 120, 0), typeof(Image));
			GameObject lScore = Make("ScorePanel", lPopup, Vector2.zero);
			foreach (string lText in new[] { "TitleText", "LevelNoText", "YourScoreText", "GlobalNameText", "GlobalScoreText", "GlobalCountryNameText" }) Make(lText, lScore, Vector2.zero, typeof(Text));
			string[] lButtons = { "TopCancelButton", "NextButton", "RestartButton", null, "ResumeButton", "SubmitButton", "HomeButton" };
			for (int i = 0; i < lButtons.Length; i++)
			{
				int lId = i;
				if (lButtons[i] != null) Button(lButtons[i], lPopup, new Vector2(80 * i - 240, -150), () => lGame.ButtonClicked(lId));
			}
			Make("Main Camera", null, CENTRE, typeof(TopScorerFetcher));
			Audio("OneShotAudioPlayer", "click", "star", "complete", "star_shown", "wipe");

			GameObject lSubmit = Make("SubmitScoreDialog", lCanvas, Vector2.zero, typeof(SubmitScoreHandler));
			Make("NameInputField", lSubmit, Vector2.zero, typeof(InputField));
			Button("SubmitScoreButton", lSubmit, new Vector2(-60, -80), () => lSubmit.GetComponent<SubmitScoreHandler>().ButtonClicked(1));
			Button("CancelScoreButton", lSubmit, new Vector2(60, -80), () => lSubmit.GetComponent<SubmitScoreHandler>().ButtonClicked(2));
			lSubmit.SetActive(false);
		}

		static void ExitScene()
		{
			ExitAdsButtonHandler lExit = Make("ExitAdsButtonHandler", null, Vector2.zero, typeof(ExitAdsButtonHandler)).GetComponent<ExitAdsButtonHandler>();
			GameObject lPanel = Make("ButtonPanel", null, CENTRE);
			Button("QuitButton", lPanel, new Vector2(-60, 0), () => lExit.AdsClickHandler(4));
			Button("BackButton", lPanel, new Vector2(60, 0), () => lExit.AdsClickHandler(5));
			Make("ExitCounter", null, CENTRE, typeof(Text));
		}

		static void EditorScene()
		{
			GameObject lCanvas = Make("GamePlayCanvas", null, CENTRE);
			Test lTest = Make("Test", null, Vector2.zero, typeof(Test)).GetComponent<Test>();
			Make("LevelText", lCanvas, new Vector2(0, 370), typeof(Text));
			Make("Ball", lCanvas, new Vector2(0, -200), typeof(Image));
			ArrowButtons(lCanvas);
			string[] lButtons = { "PrintButton", "UndoButton", "NextButton", "PreviousButton", "ReloadButton" };
			for (int i = 0; i < lButtons.Length; i++)
			{
				int lId = i + 1;
				Button(lButtons[i], lCanvas, new Vector2(90 * i - 180, 330), () => lTest.ButtonClicked(lId));
			}
		}

		/// <summary>Cells C_1… row by row, each with walls cell + 1 (left), 2 (top), 3 (right) and
		/// 4 (bottom); the goal sits in the bottom row, in the cell right of the player's start on the
		/// 8 grid and two cells right on the 12 and 16 grids, so that the player starts clear of it.</summary>
		static GameObject Grid(int aSize)
		{
			float lCell = aSize == 8 ? 50 : aSize == 12 ? 30 : 22;
			GameObject lGrid = Make("Grid_" + aSize, null, Vector2.zero);
			Vector2[] lWalls = { new Vector2(-lCell / 2, 0), new Vector2(0, lCell / 2), new Vector2(lCell / 2, 0), new Vector2(0, -lCell / 2) };
			for (int i = 0; i < aSize * aSize; i++)
			{
				GameObject lC = Make("C_" + (i + 1), lGrid, new Vector2(lCell * (i % aSize + 0.5f - aSize / 2f), lCell * (aSize / 2f - i / aSize - 0.5f)));
				for (int w = 0; w < 4; w++) Make((i + 1) + "" + (w + 1), lC, lWalls[w], typeof(Image), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = w % 2 == 0 ? new Vector2(4, lCell) : new Vector2(lCell, 4);
			}
			int lGoal = aSize == 8 ? 61 : aSize == 12 ? 139 : 249;
			Make("Goal", lGrid.transform.GetChild(lGoal - 1).gameObject, Vector2.zero, typeof(Image), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().radius = 10;
			return lGrid;
		}

		/// <summary>256 hexagonal cells, odd rows shifted half a cell, six walls each named cell + 1…6.</summary>
		static GameObject HexaGrid()
		{
			GameObject lGrid = Make("HexaGrid_16", null, Vector2.zero);
			for (int i = 0; i < 256; i++)
			{
				int lRow = i / 16;
				GameObject lC = Make("C_" + (i + 1), lGrid, new Vector2(26 * (i % 16) + 13 * (lRow % 2) - 200, 180 - 24 * lRow));
				for (int w = 0; w < 6; w++)
				{
					double lAngle = Math.PI / 6 + w * Math.PI / 3;
					Make((i + 1) + "" + (w + 1), lC, new Vector2(12 * (float)Math.Cos(lAngle), 12 * (float)Math.Sin(lAngle)), typeof(Image), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(6, 6);
				}
			}
			return lGrid;
		}
	}
}
