/*
 * Plays background clips from an inspector-set array on the attached AudioSource. The object
 * survives scene loads, and nothing plays while the shared sound flag is off.
 */
using UnityEngine;

public class BackgroundMusicHandler : MonoBehaviour {
	// Background music clips, selected by index.
	public AudioClip[] _AudioClips;
	int mLastPlayedMusicIndex = -1;
	// Use this for initialization

	void Start () {

		DontDestroyOnLoad (gameObject);

	}
	
	public bool IsPlaying()
	{
		return GetComponent<AudioSource> ().isPlaying;
	}


	public void PlayBackgroundMusic(int aIndex,bool aIsLoop)
	{
		if (!EntryExitDialogHandler.mIsSoundEnable)
			return;

		if (GetComponent<AudioSource>().isPlaying) {
			// While a clip is playing, only a different index after an earlier play stops it and
			// swaps the clip. For example, with clip 0 playing, a call with 0 returns and a call
			// with 1 switches.
			if(mLastPlayedMusicIndex != -1 && mLastPlayedMusicIndex != aIndex)
			{
				GetComponent<AudioSource>().Stop();
			}
			else{
				return;
			}
		}
		mLastPlayedMusicIndex = aIndex;
		GetComponent<AudioSource>().clip=_AudioClips[aIndex];
		GetComponent<AudioSource>().loop = aIsLoop;
		GetComponent<AudioSource>().Play();
	}

	public void StopBackgroundMusic()
	{
		GetComponent<AudioSource>().Stop ();
	}

	// Update is called once per frame
	void Update () {
		
	}



}
