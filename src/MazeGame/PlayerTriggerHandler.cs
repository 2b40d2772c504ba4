using UnityEngine;

namespace MazeGame {
	/// <summary>
	/// On "Player": hands its contacts to MazeGamePlayHandler (2 takes a star, 1 is the goal).
	/// </summary>
	public class PlayerTriggerHandler : MonoBehaviour {

		void OnTriggerEnter2D(Collider2D aOther)
		{
			string lName = aOther.gameObject.name;
			if (lName.StartsWith("Star_")) {
				MazeGamePlayHandler.mTriggerNo = 2;
				Destroy(aOther.gameObject);
			} else if (lName == "Goal") {
				MazeGamePlayHandler.mTriggerNo = 1;
			}
		}
	}
}
