using UnityEngine;

/// <summary>
/// Plays short effects from its own clips through the AudioSource beside it, only while sound is on.
/// </summary>
public class OneShotAudioPlayer : MonoBehaviour {

	public AudioClip[] mAudioClips;

	public void PlayOneShot(int aIndex)
	{
		if (!EntryExitDialogHandler.mIsSoundEnable) {
			return;
		}
		GetComponent<AudioSource>().PlayOneShot(mAudioClips[aIndex]);
	}
}
