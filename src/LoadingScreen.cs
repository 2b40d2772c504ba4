/*
 * Prepares a loading frame. Start loads the progress textures from Resources, centres a rect sized
 * from the first frame, builds a 1x1 black texture and starts a coroutine that only waits half a
 * second. LoadGameLevel loads the main menu scene.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {

	public static bool _isLaodingScene = false;
	[SerializeField]
	Texture2D _TextureBg;
	Rect _mRectProcessing;
	Texture2D blackTexture;
	int _IndexProcessing=0;
	int _ScreenWidth;
	int _ScreenHeight;
	Rect _mProgressRect;
	IEnumerator mEnumerator;
	int mCounter;

	Texture2D[] mProgressTexture = new Texture2D[12];

	// Use this for initialization
	void Start () 
	{
		_ScreenWidth = Screen.width;
		_ScreenHeight = Screen.height;

		for(int i=0;i<mProgressTexture.Length ;i++)
		{
			mProgressTexture[i]=  Resources.Load("Loading/Progress/" + (i+1),typeof(Texture2D)) as Texture2D;
		}	

		float lWidth = mProgressTexture [0].width;
		float lHeight = mProgressTexture [0].height;
		_mProgressRect = new Rect ((_ScreenWidth - ScaleX(lWidth))/2, (_ScreenHeight - ScaleY(lHeight))/2, ScaleX(lWidth), ScaleY(lHeight));

		blackTexture = new Texture2D (1, 1);
		blackTexture.SetPixel (0, 0, Color.black);
		blackTexture.Apply ();

		mEnumerator = StartTimerCounter ();
		StartCoroutine(mEnumerator);
	}

	IEnumerator StartTimerCounter() {
		yield return new WaitForSeconds (0.5f);
	}

	void FixedUpdate () {
	}

	void OnGUI()
	{
	}

	void LoadGameLevel() {
		
		Application.LoadLevel("Main_Menu_Scene");
		_IndexProcessing = 2;
    }

    /// <summary>
    /// Scales against an 800-wide, 480-high base, the reverse of the 480 by 800 base in the other
    /// loading scripts. At width 1600, a 100-pixel width becomes 200.
    /// </summary>
    float ScaleX(float x)
	{
		float lNewScale = ((Screen.width  - 800.0f) / 800.0f )* 100.0f;
		float lPercentTo = x * lNewScale/ 100.0f;

		return x + lPercentTo;  
	}
	float ScaleY(float y)
	{
		float lNewScale = ((Screen.height  - 480.0f) / 480.0f ) * 100.0f;      
		float lPercentTo = y * lNewScale/ 100.0f;

		return y + lPercentTo;  
	}

}
