/*
 * Runs one maze level on a UI canvas and, after each completed level, moves on to the next. Start
 * picks the grid size, move speed and piece sizes from the selected mode, then runs
 * InitializeLevel. That coroutine rebuilds the grid prefab, removes the walls listed in the
 * level's text file, and places three collectible stars. Update polls the static mTriggerNo for
 * level-complete and star-pickup signals and moves the player while a direction button is held.
 * HandleLevelComplete saves progress and star grades through SelectionHandler, and ButtonClicked
 * routes the popup buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace MazeGame {
/// <summary>
/// One instance drives the whole play scene; nearly every object it touches is found by name, so
/// renaming scene objects or prefab children breaks the lookups.
/// </summary>
public class MazeGamePlayHandler : MonoBehaviour {

	private GameObject mPlayer;
	private Vector3 mPlayerPos = Vector3.zero;
	private const int BUTTON_CANCEL = 0;
	private const int BUTTON_NEXT = 1;
	private const int BUTTON_RESTART = 2;
	private const int BUTTON_PAUSE = 3;
	private const int BUTTTON_RESUME = 4;
	private const int BUTTON_SUBMIT = 5;
	private const int BUTTON_HOME = 6;

	private GameObject mGameOverPassCanvas;
	private GameObject mStarsPanel;
	private GameObject mRefreshImage;
	private GameObject mLevelCompleteAnimImage;
	private GameObject mResumeButton;
	private GameObject mSubmitButton;
	private GameObject mTopCancelButton;
	/// <summary>
	/// Result-popup stars Star_1..Star_3, captured in Start and then reused by reference.
	/// </summary>
	private GameObject[] mStars = new GameObject[3];
	private int mStarCounter = 0;
	private int mScoreCounter = 0;
	/// <summary>
	/// True only while a press that began on a "Button_" object is still held, so dragging onto a
	/// button mid-press does not move the player.
	/// </summary>
	private bool mTouchStart = false;
	private int mLevelNo = 1;
	private int mGridNo = 8;
	private int mThemeCounter = 2;
	private bool mIsPause = false;
	private bool mIsLevelComplete = false;
	/// <summary>
	/// Player movement per frame while a button is held; Hard mode keeps this default of 2.3.
	/// </summary>
	private float BUTTON_SPEED = 2.3f;
	/// <summary>
	/// Gate that lets HandleEscape start only once per 0.2 s, because GetKey stays true on every
	/// frame the key is held.
	/// </summary>
	private bool mIsEscape = true;
	public string mHomeSceneName = "Main_Menu_Scene";
	/// <summary>
	/// Polled and reset to 0 by Update: 1 means the level is complete and 2 means a star was
	/// collected; any other value is ignored.
	/// </summary>
	public static int mTriggerNo = 0;

	// Use this for initialization
	void Start () {
		mLevelCompleteAnimImage = GameObject.Find ("LevelCompleteAnimImage");
		mLevelCompleteAnimImage.SetActive (false);

		for (int i = 0; i < 3; i++) {
			mStars [i] = GameObject.Find ("Star_" + (i+1));
			mStars [i].SetActive (false);
		}

	
		mResumeButton = GameObject.Find ("ResumeButton");
		mSubmitButton = GameObject.Find ("SubmitButton");
		mTopCancelButton = GameObject.Find ("TopCancelButton");
	
		mRefreshImage = GameObject.Find ("RefreshImage");
		mRefreshImage.SetActive (false);
		mStarsPanel = GameObject.Find ("StarsPanel");
		mPlayer = GameObject.Find ("Player");
		mGameOverPassCanvas = GameObject.Find ("GameOverPassCanvas");
		mGameOverPassCanvas.SetActive (false);
		// Mode decides the grid size (8, 12 or 16 cells a side) and shrinks the player and its
		// collider to fit the smaller cells.
		if (SelectionHandler.mActive == SelectionHandler.EMode.EEasy) 
		{
			mGridNo = 8;
			BUTTON_SPEED = 5.0f;
			mPlayer.GetComponent<CircleCollider2D> ().radius =  29.0f;
			mPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(65, 65);
			mLevelNo = SelectionHandler.GetEasyCurrentLevel ();
		} 
		else if (SelectionHandler.mActive == SelectionHandler.EMode.EMedium) 
		{
			mGridNo = 12;
			BUTTON_SPEED = 2.8f;
			mPlayer.GetComponent<CircleCollider2D> ().radius = 20.0f;
			mPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 45);
			mLevelNo = SelectionHandler.GetMediumCurrentLevel ();
		} 
		else 
		{
			mGridNo = 16;
			mPlayer.GetComponent<CircleCollider2D> ().radius = 14.0f;
			mPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
			mLevelNo = SelectionHandler.GetHardCurrentLevel ();
		}
		// The saved level is 101 once level 100 is finished; the mode starts again at level 1.
		if (mLevelNo > 100) 
		{
			mLevelNo = 1;
		}

		// The level loads as a coroutine, so the grid is not ready when Start returns.
		StartCoroutine (InitializeLevel ());
		SubmitScoreHandler.mGameCode = "Maze_Game";

		GameObject.Find("Main Camera").GetComponent<TopScorerFetcher> ().RefreshScore ();
		RequestElnonorAdsFull.GetInstance ().ShowBannerAds (false);

	}

	void PlayOneShotSound(int aindex)
	{
		// The static flag picks which named audio player handles the sound; that object must exist
		// in the scene.
		Debug.Log (SelectionHandler.mIsPkgImportedStatic);
		if (SelectionHandler.mIsPkgImportedStatic) {
			GameObject.Find ("MazeOneShotAudioPlayer").GetComponent<OneShotAudioPlayer> ().PlayOneShot (aindex);
		}
		else {
			GameObject.Find ("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer> ().PlayOneShot (aindex);
		}
	}

	/// <summary>
	/// Level loads in a fixed order: wipe in, replace the grid, remove the walls, place the stars,
	/// wipe out. Reaching the player or walls before the new grid exists would find nothing.
	/// </summary>
	IEnumerator InitializeLevel()
	{
		Debug.Log ("LEVEL NO:  " + mLevelNo);
		mStarCounter = 0;
	
		// The wipe plays only when no popup is up; from the complete popup the popup covers the
		// change instead.
		if (!mGameOverPassCanvas.activeSelf) 
		{
			mRefreshImage.SetActive (true);
			mRefreshImage.transform.SetAsLastSibling ();
			PlayOneShotSound (4);
			// Fill steps 0, 0.08 … 0.96, and the loop stops after that, so the next line forces a
			// full 1.
			float anTime = 0.0f;
			while (anTime <= 1.0f) 
			{
				mRefreshImage.GetComponent<Image> ().fillAmount = anTime;
				anTime += 0.08f;
				// The tiny wait resumes the coroutine about one frame later, so each step is one
				// frame.
				yield return new WaitForSeconds(0.00001f);
			}
			mRefreshImage.GetComponent<Image> ().fillAmount = 1;
		}
		GameObject.Find ("LevelText").GetComponent<Text> ().text = mLevelNo.ToString("00");
		// Destroy takes effect at the end of the frame. The yield below lets the old grid go
		// before a new one with the same name is created, so later Find calls reach only the new
		// grid.
		Destroy (GameObject.Find("Grid_" + mGridNo));
		yield return new WaitForSeconds (0.00001f);

		GameObject aGrid = Instantiate ((GameObject)Resources.Load ("MazeGame/prefebs/Grid_" + mGridNo), GameObject.Find ("GameCanvas").transform);	
		aGrid.name = "Grid_" + mGridNo;
		if (mGridNo == 8) 
		{
			// Start position of the player differs per grid size, because cell sizes differ.
			mPlayer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-40, -175);
		} 
		else if (mGridNo == 12)
		{
			mPlayer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-35, -162);
		}
		else {
			mPlayer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-27, -160);
		}
		// Moving the player and then the wipe image to last sibling draws them over the fresh
		// grid, with the wipe on top.
		mPlayer.transform.SetAsLastSibling ();
		mRefreshImage.transform.SetAsLastSibling ();

		// Level file lives at Level_data/<grid>/<level>; it holds '#'-separated names of wall
		// objects to remove.
		TextAsset levelData = (TextAsset)Resources.Load("MazeGame/Level_data/" + mGridNo + "/" + mLevelNo, typeof(TextAsset));
		string[] data = levelData.text.Trim().Split(new char[] { '#' });
		ChangeMazeTheme ();
		// The piece after the final '#' is never used.
		for (int i = 0; i < data.Length - 1; i++) 
		{

			// On the 8 grid the objects named "41" and "613" are kept even when listed; larger
			// grids remove every listed name.
			if (data [i].Trim () != "41" && data [i].Trim () != "613" && mGridNo == 8) 
			{
				Destroy (GameObject.Find (data [i].Trim ()));
			}

			if (mGridNo != 8) 
			{
				Destroy (GameObject.Find (data [i].Trim ()));
			}
		}
		yield return new WaitForSeconds (0.1f);

		mGameOverPassCanvas.SetActive (false);
		CreateStar ();
	
		if (mRefreshImage.activeSelf) 
		{
			// Reverse wipe: 1.0 down to about 0.04, then forced to 0 and hidden.
			float anTime = 1.0f;
			while (anTime >= 0.0f) 
			{
				mRefreshImage.GetComponent<Image> ().fillAmount = anTime;
				anTime -= 0.08f;
				yield return new WaitForSeconds(0.00001f);
			}
			mRefreshImage.GetComponent<Image> ().fillAmount = 0;
			mRefreshImage.SetActive (false);
		}
	}



	/// <summary>
	/// Places one star in each third of the cells, named C_1 upward. On grid 8: 64/3 = 21, and
	/// because integer Random.Range excludes the top, the stars land in cells 1–20, 21–41 and
	/// 42–63. On grid 12 the ranges are 1–47, 48–95 and 96–143.
	/// </summary>
	void CreateStar()
	{
		 
		int aMinRange = 1;
		int aMaxRange = 0;
		aMaxRange = mGridNo * mGridNo / 3 ;
		int aStarNo1 = Random.Range (aMinRange, aMaxRange);

		aMinRange = mGridNo * mGridNo / 3 ;
		aMaxRange = mGridNo * mGridNo / 3 +  mGridNo * mGridNo / 3;
		int aStarNo2 = Random.Range (aMinRange, aMaxRange);

		aMinRange = mGridNo * mGridNo / 3 +  mGridNo * mGridNo / 3;
		aMaxRange = mGridNo * mGridNo;
		int aStarNo3 = Random.Range (aMinRange, aMaxRange);

		GameObject aStar  = Instantiate ((GameObject)Resources.Load ("MazeGame/prefebs/Star"), GameObject.Find("C_" + aStarNo1).transform);	
		aStar.name = "Star_" + aStarNo1;
		SetStarSize (aStar);

		aStar  = Instantiate ((GameObject)Resources.Load ("MazeGame/prefebs/Star"), GameObject.Find("C_" + aStarNo2).transform);	
		aStar.name = "Star_" + aStarNo2;
		SetStarSize (aStar);

		aStar  = Instantiate ((GameObject)Resources.Load ("MazeGame/prefebs/Star"), GameObject.Find("C_" + aStarNo3).transform);	
		aStar.name = "Star_" + aStarNo3;
		SetStarSize (aStar);



	}

	/// <summary>
	/// Star size and collider radius follow the mode, scaled like the player in Start.
	/// </summary>
	void SetStarSize(GameObject aObj)
	{
		Vector2 aStarRectTranformSize = Vector2.zero;
		float anColliderSize = 0;
		if (SelectionHandler.mActive == SelectionHandler.EMode.EEasy) {
			aStarRectTranformSize.x = 70;
			aStarRectTranformSize.y = 70;
			anColliderSize = 28;
		} else if (SelectionHandler.mActive == SelectionHandler.EMode.EMedium) {
			aStarRectTranformSize.x = 45;
			aStarRectTranformSize.y = 45;
			anColliderSize = 19;
		} else {
			aStarRectTranformSize.x = 38;
			aStarRectTranformSize.y = 38;
			anColliderSize = 15;
		}
		aObj.GetComponent<RectTransform> ().sizeDelta = aStarRectTranformSize;
		aObj.GetComponent<CircleCollider2D> ().radius = anColliderSize;

	}

	/// <summary>
	/// Gives every wall piece named cell number plus "1" to "4" (for example 611–614 for cell 61)
	/// the same sprite. It runs before the wall removal, while every piece still exists, since a
	/// missing name would throw here.
	/// </summary>
	private void ChangeMazeTheme()
	{
		Texture2D aSpriteTexture = null;
		aSpriteTexture = Resources.Load ("MazeGame/stick/stick_")  as  Texture2D;
		// Sprite covers the whole texture with a centred pivot.
		Sprite aChangedSprite = Sprite.Create(aSpriteTexture , new Rect(0, 0, aSpriteTexture.width, aSpriteTexture.height), new Vector2(0.5f, 0.5f));
		for(int i = 1; i <= mGridNo * mGridNo; i++)
		{
	
			GameObject.Find (i+"1").GetComponentInChildren<Image> ().sprite = aChangedSprite;
			GameObject.Find (i+"2").GetComponentInChildren<Image> ().sprite = aChangedSprite;
			GameObject.Find (i+"3").GetComponentInChildren<Image> ().sprite = aChangedSprite;
			GameObject.Find (i+"4").GetComponentInChildren<Image> ().sprite = aChangedSprite;

		}

	}

	/// <summary>
	/// Escape steps back one layer: it closes the submit dialog if open, leaves for the selection
	/// scene if a popup is showing, and otherwise opens the popup in pause layout.
	/// </summary>
	IEnumerator HandleEscape()
	{
		mIsEscape = false;
		if(SubmitScoreHandler.mSumbitScoreObject.activeSelf)
		{
			SubmitScoreHandler.mSumbitScoreObject.SetActive(false);
		}
		else if (mGameOverPassCanvas.activeSelf) 
		{
			Application.LoadLevel ("Maze_Selection_Scene");
		} 
		else 
		{
			mGameOverPassCanvas.SetActive (true);
			mResumeButton.SetActive (true);
			mSubmitButton.SetActive (false);
			mTopCancelButton.SetActive (false);
			SetScoreOnPopup (true);
			mIsPause = true;
		}
		yield return new WaitForSeconds (0.2f);
		mIsEscape = true;
	}

	// Update is called once per frame
	void Update () {



		// Input is ignored while HandleEscape is still within its 0.2 s cool-down.
		if (Input.GetKey (KeyCode.Escape) && mIsEscape) 
		{
                StartCoroutine(HandleEscape());
		}
		if (mTriggerNo == 1) 
		{
			mTriggerNo = 0;
			Debug.Log ("COMPLETE");
			PlayOneShotSound (2);
			mLevelCompleteAnimImage.SetActive (true);
			mLevelCompleteAnimImage.transform.SetAsLastSibling ();
		
				// Scoring waits for the completion animation to finish and then for the
				// interstitial to close. Only after both does the level add 10 points and show the
				// result popup.
				AnimationEventHandler._AnimationOverEnevt += () => {
					
					RequestElnonorAdsFull._mClosedAd += () => {

					mLevelCompleteAnimImage.SetActive (false);
					mScoreCounter += 10;
					GameObject.Find ("ScoreText").GetComponent<Text> ().text = mScoreCounter.ToString ("00");
					StartCoroutine (HandleLevelComplete ());
	
				};
				RequestElnonorAdsFull.GetInstance ().ShowInterstitial (1);
			};

		}
		else if(mTriggerNo == 2)
		{
			// Each star adds 5 points; three stars and completion together give 25 per level.
			mTriggerNo = 0;
			mStarCounter += 1;
			mScoreCounter += 5;
			GameObject.Find ("ScoreText").GetComponent<Text> ().text = mScoreCounter.ToString ("00");
			PlayOneShotSound (1);
			Debug.Log (mStarCounter);
		}
		// Movement is blocked while the completion animation or any popup is showing.
		if(!mLevelCompleteAnimImage.activeSelf && !mGameOverPassCanvas.activeSelf)
		{
			CheckButton ();
		}
	}

	/// <summary>
	/// Each held frame moves the player one BUTTON_SPEED step toward the pressed button: 1 left, 2
	/// up, 3 right, 4 down. Holding a collider with any other name keeps the press alive but does
	/// not move the player.
	/// </summary>
	void CheckButton()
	{
		
			if(Input.GetMouseButtonDown(0))
			{
				
				Collider2D hitCol = Physics2D.OverlapPoint (Input.mousePosition);
				if (hitCol != null && hitCol.gameObject.name.Contains ("Button_")) 
				{
					mTouchStart = true;
					mPlayerPos = mPlayer.transform.position;
				} 
			}
			else if (Input.GetMouseButton (0)) 
			{
				Collider2D hitCol = Physics2D.OverlapPoint (Input.mousePosition);
				if (hitCol != null && mTouchStart) 
				{
					mPlayerPos = mPlayer.transform.position;
					if (hitCol.gameObject.name == "Button_1") 
					{
						mPlayerPos.x -= BUTTON_SPEED;
					}
					else if (hitCol.gameObject.name == "Button_2") 
					{
						mPlayerPos.y += BUTTON_SPEED;
					}
					else if (hitCol.gameObject.name == "Button_3") 
					{
						mPlayerPos.x += BUTTON_SPEED;
					}
					else if (hitCol.gameObject.name == "Button_4") 
					{
						mPlayerPos.y -= BUTTON_SPEED;
					}
					mPlayer.transform.position = mPlayerPos;
				}

			}

			else if (Input.GetMouseButtonUp (0)) {
				mTouchStart = false;

			}

	}

	/// <summary>
	/// Shows the result popup and saves progress for the active mode, then reveals the earned stars
	/// one by one.
	/// </summary>
	IEnumerator HandleLevelComplete()
	{
		mIsLevelComplete = true;
		mGameOverPassCanvas.SetActive (true);
		mGameOverPassCanvas.transform.SetAsLastSibling ();
		SetScoreOnPopup (false);
	
		mStars [0].SetActive (false);
		mStars [1].SetActive (false);
		mStars [2].SetActive (false);
		mResumeButton.SetActive (false);
		mSubmitButton.SetActive (true);
		mTopCancelButton.SetActive (true);
		string aNewStarGrade = string.Empty;
		string[] aStarGrade = null;

		// From here mLevelNo is the next level, so the finished level's zero-based slot is
		// mLevelNo − 2. For example, finishing level 5 gives 6 and writes slot 4.
		mLevelNo += 1;

		//save star grade
		if (SelectionHandler.mActive == SelectionHandler.EMode.EEasy) 
		{
			aStarGrade 			= 	 SelectionHandler.GetEasyStarGrade ();
			aStarGrade[mLevelNo - 2]	= 	mStarCounter.ToString();

			// Rejoins every element but the last, each followed by '#'. For example, ["3","2",""]
			// becomes "3#2#".
			for(int i = 0; i < aStarGrade.Length - 1; i++)
			{
				aNewStarGrade += aStarGrade[i] + "#";
			}
			SelectionHandler.SetEasyStarGrade (aNewStarGrade);

			// The saved current level may be 101 after level 100; the wrap to 1 below changes only
			// the in-memory value.
			SelectionHandler.SetEasyCurrentLevel (mLevelNo);
			if (mLevelNo > SelectionHandler.GetEasyPlayedLevel ()) 
			{			
				SelectionHandler.SetEasyPlayedLevel (mLevelNo);
			}
		} 
		else if (SelectionHandler.mActive == SelectionHandler.EMode.EMedium) 
		{
			aStarGrade 			= 	 SelectionHandler.GetMediumStarGrade ();
			aStarGrade[mLevelNo - 2]	= 	mStarCounter.ToString();

			for(int i = 0; i < aStarGrade.Length - 1; i++)
			{
				aNewStarGrade += aStarGrade[i] + "#";
			}
			SelectionHandler.SetMediumStarGrade (aNewStarGrade);

			SelectionHandler.SetMediumCurrentLevel (mLevelNo);
			if (mLevelNo > SelectionHandler.GetMediumPlayedLevel ()) 
			{			
				SelectionHandler.SetMediumPlayedLevel (mLevelNo);
			}
		}
		else 
		{
			aStarGrade 			= 	 SelectionHandler.GetHardStarGrade ();
			aStarGrade[mLevelNo - 2]	= 	mStarCounter.ToString();

			for(int i = 0; i < aStarGrade.Length - 1; i++)
			{
				aNewStarGrade += aStarGrade[i] + "#";
			}
			SelectionHandler.SetHardStarGrade (aNewStarGrade);

			SelectionHandler.SetHardCurrentLevel (mLevelNo);
			if (mLevelNo > SelectionHandler.GetHardPlayedLevel()) 
			{			
				SelectionHandler.SetHardPlayedLevel (mLevelNo);
			}
		}
		if (mLevelNo > 100) 
		{
			mLevelNo = 1;
		}

		Debug.Log (mStarCounter + "  LEVEL: " + aNewStarGrade);
		yield return new WaitForSeconds (0.73f);

		PlayOneShotSound (3);
		// Stars appear 0.35 s apart with a sound each; zero stars plays only the first sound.
		if (mStarCounter == 3) 
		{
			mStars [0].SetActive (true);
			yield return new WaitForSeconds (0.35f);
			PlayOneShotSound (3);
			mStars [1].SetActive (true);
			yield return new WaitForSeconds (0.35f);
			PlayOneShotSound (3);
			mStars [2].SetActive (true);

		}
		else if (mStarCounter == 2) 
		{
			mStars [0].SetActive (true);
			yield return new WaitForSeconds (0.35f);
			PlayOneShotSound (3);
			mStars [1].SetActive (true);
		} 
		else if (mStarCounter == 1) 
		{
			mStars [0].SetActive (true);
		}

	}

	/// <summary>
	/// One popup serves two uses: pause hides the stars panel and raises the score panel, while
	/// complete shows the stars at the default position.
	/// </summary>
	void SetScoreOnPopup(bool aIsPause)
	{
		if (aIsPause) 
		{
			mStarsPanel.SetActive (false);
			GameObject.Find ("ScorePanel").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 100.0f);
			GameObject.Find ("TitleText").GetComponent<Text> ().text = "GAME PAUSE";
		}
		else 
		{
			mStarsPanel.SetActive (true);
			GameObject.Find ("ScorePanel").GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0.0f);
			GameObject.Find ("TitleText").GetComponent<Text> ().text = "COMPLETE";
		}
	
	
		// Level shown on completion is already the next level, because the level number is
		// incremented first.
		GameObject.Find ("LevelNoText").GetComponent<Text> ().text = "Level: " + mLevelNo;
		GameObject.Find ("YourScoreText").GetComponent<Text> ().text ="Current Score: " +  mScoreCounter.ToString("00");

		GameObject.Find ("GlobalNameText").GetComponent<Text> ().text ="Name: " + TopScorerFetcher.mGlobaltopScorerName;
		GameObject.Find ("GlobalScoreText").GetComponent<Text> ().text ="Best Score: " + TopScorerFetcher.mGlobaltopScore;
		GameObject.Find ("GlobalCountryNameText").GetComponent<Text> ().text ="Country Name: " + TopScorerFetcher.mGlobaltopCountryName;
	
	}
	/// <summary>
	/// The ids map to the constants above; Cancel and Pause both go through HandleEscape.
	/// </summary>
	public void ButtonClicked(int aButtonId)
	{
		PlayOneShotSound (0);
		if (BUTTON_CANCEL == aButtonId) 
		{
			StartCoroutine (HandleEscape());
		} 
		else if (BUTTON_NEXT == aButtonId) 
		{
			mIsLevelComplete = false;
			StartCoroutine (InitializeLevel ());

		} 
		else if (BUTTON_RESTART == aButtonId) 
		{
			// After completion the saved current level is the next one, so subtracting 1 replays
			// the finished level. Otherwise the level in play restarts.
			if (mIsLevelComplete) 
			{
				mIsLevelComplete = false;
				if (SelectionHandler.mActive == SelectionHandler.EMode.EEasy) {
					mLevelNo = SelectionHandler.GetEasyCurrentLevel () - 1;
				} else if (SelectionHandler.mActive == SelectionHandler.EMode.EMedium) {
					mLevelNo = SelectionHandler.GetMediumCurrentLevel () - 1;
				} else {
					mLevelNo = SelectionHandler.GetHardCurrentLevel () - 1;
				}
			}
			mIsLevelComplete = false;
			StartCoroutine (InitializeLevel ());

		} 
		else if (BUTTTON_RESUME == aButtonId) 
		{
			mIsPause = false;
			mGameOverPassCanvas.SetActive (false);

		} 
		else if (BUTTON_PAUSE == aButtonId) 
		{
			StartCoroutine (HandleEscape());
		} 
		else if (BUTTON_SUBMIT == aButtonId) 
		{
			SubmitScoreHandler.mGameCode = "Maze_Game";
			SubmitScoreHandler.getInstance().GetComponent<SubmitScoreHandler>().showSubmitScoreDialog(mScoreCounter);
		} 
		else if (BUTTON_HOME == aButtonId) 
		{
            // The home scene loads only once the interstitial reports that it has closed.
            RequestElnonorAdsFull._mClosedAd += () => {
                SelectionHandler.mIsPlayedGame = false;
                Application.LoadLevel(mHomeSceneName);
            };

            RequestElnonorAdsFull.GetInstance().ShowInterstitial(1);
        }
    }
	/// <summary>
	/// Loads a texture from Resources and puts it, as a full-size sprite, on the first Image at or
	/// under the named object.
	/// </summary>
	void ChangeImage(string aGameObjectName, string aFileWithPath)
	{
		
		Texture2D aSpriteTexture = null;
		aSpriteTexture = Resources.Load (aFileWithPath)  as  Texture2D;
		Sprite aChangedSprite = Sprite.Create(aSpriteTexture , new Rect(0, 0, aSpriteTexture.width, aSpriteTexture.height), new Vector2(0.5f, 0.5f));
		GameObject.Find(aGameObjectName).GetComponentInChildren<Image> ().sprite = aChangedSprite;
	}


	}
}
