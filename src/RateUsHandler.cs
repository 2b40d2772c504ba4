using UnityEngine;

/// <summary>
/// The rate-us dialog (on "RateUsDialog"): shown until the user has rated; either button closes
/// it and raises one event with the choice, whose subscribers are then cleared.
/// </summary>
public class RateUsHandler : MonoBehaviour {

	const int BUTTON_RATE_NOW = 1;
	const int BUTTON_LATER = 2;
	const string PREF_RATED = "RATE_US_DONE";

	public enum ERateUsHandler { ERateNow, ELater }
	public delegate void handleRateUsDelegates(ERateUsHandler aEvent);
	public static event handleRateUsDelegates _mRateUsEvent;
	public static GameObject mRateUsHandler = null;

	void Awake()
	{
		mRateUsHandler = gameObject;
	}

	public static RateUsHandler GetInstance()
	{
		return mRateUsHandler.GetComponent<RateUsHandler>();
	}

	public void showRateUsDialog()
	{
		if (PlayerPrefs.GetInt(PREF_RATED, 0) == 0) {
			mRateUsHandler.SetActive(true);
		}
	}

	public void ButtonClicked(int aButtonId)
	{
		ERateUsHandler lChoice;
		switch (aButtonId) {
		case BUTTON_RATE_NOW:
			AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName());
			PlayerPrefs.SetInt(PREF_RATED, 1);
			lChoice = ERateUsHandler.ERateNow;
			break;
		case BUTTON_LATER:
			lChoice = ERateUsHandler.ELater;
			break;
		default:
			return;
		}
		mRateUsHandler.SetActive(false);
		if (_mRateUsEvent != null) {
			_mRateUsEvent(lChoice);
		}
		_mRateUsEvent = null;
	}
}
