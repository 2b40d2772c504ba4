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
		/// Subscribers are fired once and then all removed, so each animation end must subscribe
		/// again.
		/// </summary>
		public void AnimationOverHandler(){
			if(_AnimationOverEnevt!=null){
				_AnimationOverEnevt();
			}
			_AnimationOverEnevt = null;
		}

		// Update is called once per frame
		void Update () 
		{
		}

	}

}
