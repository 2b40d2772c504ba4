/*
 * Loads the scene named in InitializeAddHandler._Screen once other code sets the static
 * _isLaodingScene flag, covering the screen with a background and a progress frame meanwhile.
 * FixedUpdate polls the flag and marks this instance as the one loading. OnGUI draws only for the
 * instance marked this way.
 */
using UnityEngine;
using System.Collections;

public class LoadingScriptOnAdd : MonoBehaviour {

	public static bool _isLaodingScene = false;
	[SerializeField]
	Texture2D _TextureBg;
	Texture2D blackTexture;
	Rect _mRectProcessing;
	int _IndexProcessing=0;
	int _ScreenWidth;
	int _ScreenHeight;
	Rect _mProgressRect;
	int mCounter;
	bool _isSceneThis;
	IEnumerator mEnumerator;

	Texture2D[] mProgressTexture = new Texture2D[12];
	Texture2D[] mTextureProcessing = new Texture2D[3];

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
	}

	void FixedUpdate () {
		// Moves the counter off 0 and wraps values above 10 to 0, keeping it inside the frame
		// array that OnGUI indexes.
		if (mCounter % 20 == 0) {
			mCounter++;
		}
		if (mCounter > 10) {
			mCounter = 0;
		}

		if (_isLaodingScene) {
			_isSceneThis = true;
			// The static flag is cleared before loading so that the next fixed step does not start
			// the load again.
			_isLaodingScene = false;
			LoadGameLevel ();

		}
	}

	void OnGUI()
	{
		if (_isSceneThis) {

			GUI.DrawTexture (new Rect (0, 0,Screen.width, Screen.height),_TextureBg);
			GUI.DrawTexture (_mProgressRect, mProgressTexture [mCounter]);

		}

	}

	void LoadGameLevel() {

		Application.LoadLevel(InitializeAddHandler._Screen);
		_IndexProcessing = 2;
	}

	float ScaleX(float x)
	{
		float lNewScale = ((Screen.width  - 480.0f) / 480.0f )* 100.0f;
		float lPercentTo = x * lNewScale/ 100.0f;

		return x + lPercentTo;  
	}
	float ScaleY(float y)
	{
		float lNewScale = ((Screen.height  - 800.0f) / 800.0f ) * 100.0f;      
		float lPercentTo = y * lNewScale/ 100.0f;

		return y + lPercentTo;  
	}


}
