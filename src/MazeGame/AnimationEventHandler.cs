using UnityEngine;

namespace MazeGame{
	public class AnimationEventHandler : MonoBehaviour {
	
		public delegate void AnimationOverDelegate();
		public  static event AnimationOverDelegate _AnimationOverEnevt;

		// Use this for initialization
		void Start () 
		{
		}

		/// <summary>
		/// Subscribers are removed and then fired once, so each animation end must subscribe
		/// again; one that subscribes from its callback is kept for the next end.
		/// </summary>
		public void AnimationOverHandler(){
			AnimationOverDelegate lAnimationOver = _AnimationOverEnevt;
			_AnimationOverEnevt = null;
			if(lAnimationOver!=null){
				lAnimationOver();
			}
		}

		// Update is called once per frame
		void Update () 
		{
		}

	}

}
