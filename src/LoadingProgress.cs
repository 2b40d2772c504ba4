/*
 * Draws an animated loading frame over a half-transparent black screen whenever the static
 * _isProgressRuning flag is set. Start loads the frame textures from Resources, sizes and centres
 * the frame rect, builds a 1x1 black texture and starts a timer coroutine. The coroutine advances
 * mCounter every half second and FixedUpdate also moves it. Both keep it within 0 to 10, which
 * OnGUI uses as the frame index.
 */
using UnityEngine;
using System.Collections;

public class LoadingProgress : MonoBehaviour
{
	public static bool _isProgressRuning = false;
	private Texture2D[] mProgressTexture = new Texture2D[12];
	private Texture2D[] mTextureProcessing = new Texture2D[3];
	Texture2D _BalckBgTexture;
	Rect _mProgressRect;
	Rect _mRectProcessing;
	int  _ScreenWidth = 0;
	int  _ScreenHeight = 0;
	int _Width = 0;
	int _Height = 0;

	int _Index = 0;
	int _IndexProcessing = 0;
	int mCounter;

	void Start()	
	{	  
		_ScreenWidth  = Screen.width;
		_ScreenHeight = Screen.height;
		for (int i=0; i<mProgressTexture.Length; i++) {
			mProgressTexture [i] = Resources.Load ("Loading/Progress/" + (i + 1), typeof(Texture2D)) as Texture2D;
		}
		for (int i=0; i<mTextureProcessing.Length; i++) {
			mTextureProcessing [i] = Resources.Load ("Loading/" + (i + 1), typeof(Texture2D)) as Texture2D;
		}
		_Width = mProgressTexture [0].width;
		_Height = mProgressTexture [0].height;
		_mProgressRect = new Rect ((_ScreenWidth - ScaleX (_Width)) / 2, (_ScreenHeight - ScaleY (_Height)) / 2, ScaleX (_Width), ScaleY (_Height));

		_Width = mTextureProcessing[0].width + 90;
		_Height = mTextureProcessing [0].height + 40;
		_mRectProcessing = new Rect ((_ScreenWidth - (_Width *_ScreenWidth / 800) )/ 2, _mProgressRect.y + _mProgressRect.height + (20* _ScreenHeight / 480), _Width* _ScreenWidth / 480, _Height *_ScreenHeight / 480);
		_BalckBgTexture = new Texture2D (1, 1);
		_BalckBgTexture.SetPixel (1,1, Color.black);
		_BalckBgTexture.Apply ();

		StartCoroutine (StartTimer ());
	}

	IEnumerator StartTimer() 
	{
		while (true) {
			// The counter wraps to 0 after passing 10, so it stays inside the 12-entry frame
			// array.
			mCounter++;
			if(mCounter > 10)
			{
				mCounter = 0;
			} 
			Debug.Log("______________________________");
			yield return new WaitForSeconds(0.5f);
		}
	}


	void OnGUI(){		
		if (_isProgressRuning) {
			Color color = GUI.color;
			// Alpha is halved only for the backdrop and restored before the frame is drawn, so the
			// frame and any later GUI draw opaque.
			GUI.color = new Color (color.r, color.g, color.b, 0.5f);
			GUI.DrawTexture (new Rect (0, 0,_ScreenWidth, _ScreenHeight),_BalckBgTexture);
			GUI.color = color;
			GUI.DrawTexture (_mProgressRect, mProgressTexture [mCounter]);		
		}
	}


	void FixedUpdate()
	{
		// A counter sitting on 0 is pushed to 1 at the next fixed step, so frame 0 shows only
		// briefly after each wrap.
		if (mCounter % 20 == 0) {
			mCounter++;
		}
		if (mCounter > 10) {
			mCounter = 0;
		}
	}

	/// <summary>
	/// Returns x * Screen.width / 480 by a percentage step. At width 960 the scale is 100%, so x =
	/// 100 gives 100 + 100 = 200. ScaleY does the same against a height of 800.
	/// </summary>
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
