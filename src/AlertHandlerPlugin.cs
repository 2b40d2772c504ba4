/*
 * Two static helpers do the Android plumbing: GetActivity fetches the activity the Unity player
 * runs in, and NewIntent builds an Intent from an action and an optional URI string, which the
 * settings, e-mail and share methods then hand to startActivity. The remaining methods either read
 * Unity's Application values or open URLs, and sendEmail and shareApp build their texts from those
 * values. Instance methods are reached through GetInstance, which creates one shared object on its
 * first call and keeps it in a static field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

/// <summary>
/// The game's bridge to the device: package, installer and version from Application, URLs and
/// store pages through Application.OpenURL, toast, share, e-mail, settings and notification
/// through Android's own classes.
/// </summary>
public class AlertHandlerPlugin {

	const string FEEDBACK_EMAIL = "support@example.com";
	const string MORE_APPS_URL = "market://search?q=pub:Example Studio";
	static AlertHandlerPlugin mInstance = null;

	public static AlertHandlerPlugin GetInstance()
	{
		if (mInstance == null) {
			mInstance = new AlertHandlerPlugin();
		}
		return mInstance;
	}

	static AndroidJavaObject GetActivity()
	{
		// Looked up anew on each call through UnityPlayer's static currentActivity field, so no
		// activity reference is held here.
		return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	}

	static AndroidJavaObject NewIntent(string aAction, string aUri)
	{
		// With no URI the Intent carries only the action, as shareApp needs; otherwise the string
		// is parsed into an android.net.Uri and set as the Intent's data, e.g. "package:" plus the
		// app id.
		if (aUri == null) {
			return new AndroidJavaObject("android.content.Intent", aAction);
		}
		AndroidJavaObject lUri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", aUri);
		return new AndroidJavaObject("android.content.Intent", aAction, lUri);
	}

	public static void RegisterNotification(string aTitle, string aMessage, string aTicker, string aId)
	{
		AndroidJavaObject lActivity = GetActivity();
		AndroidJavaObject lBuilder = new AndroidJavaObject("android.app.Notification$Builder", lActivity);
		lBuilder.Call<AndroidJavaObject>("setContentTitle", aTitle);
		lBuilder.Call<AndroidJavaObject>("setContentText", aMessage);
		lBuilder.Call<AndroidJavaObject>("setTicker", aTicker);
		lBuilder.Call<AndroidJavaObject>("setSmallIcon", new AndroidJavaClass("android.R$drawable").GetStatic<int>("sym_def_app_icon"));
		lBuilder.Call<AndroidJavaObject>("setAutoCancel", true);
		int lId;
		// TryParse leaves lId at 0 when aId is not a number, and notify with an id already shown
		// replaces that notification, so all such calls share and overwrite id 0.
		int.TryParse(aId, out lId);
		AndroidJavaObject lManager = lActivity.Call<AndroidJavaObject>("getSystemService", "notification");
		lManager.Call("notify", lId, lBuilder.Call<AndroidJavaObject>("build"));
	}

	public static void ShowSettingsMenu()
	{
		GetActivity().Call("startActivity", NewIntent("android.settings.APPLICATION_DETAILS_SETTINGS", "package:" + Application.identifier));
	}

	/// <summary>
	/// Text of the first element named aTag; empty when it is missing or aXml does not parse.
	/// </summary>
	public static string LoadParsedXmlAndGetValue(string aTag, string aXml)
	{
		try {
			XmlDocument lDoc = new XmlDocument();
			lDoc.LoadXml(aXml);
			XmlNodeList lNodes = lDoc.GetElementsByTagName(aTag);
			// Only the first match in document order counts; for "<r><v>7</v><v>8</v></r>" and tag
			// "v" the result is "7".
			if (lNodes.Count > 0) {
				return lNodes[0].InnerText;
			}
		} catch (System.Exception) {
		}
		return string.Empty;
	}

	public void ExitAppp()
	{
		Application.Quit();
	}

	public void ChangeIcon(string aObjectName, string aResourcePath)
	{
		GameObject lObject = GameObject.Find(aObjectName);
		Texture2D lTexture = Resources.Load(aResourcePath, typeof(Texture2D)) as Texture2D;
		// Resources.Load gives null when no Texture2D sits at that path in a Resources folder; the
		// object must also carry an Image, or the sprite assignment below throws.
		if (lObject == null || lTexture == null) {
			Debug.Log("ChangeIcon: no " + aObjectName);
			return;
		}
		lObject.GetComponent<Image>().sprite = Sprite.Create(lTexture, new Rect(0, 0, lTexture.width, lTexture.height), new Vector2(0.5f, 0.5f));
	}

	public void sendEmail()
	{
		AndroidJavaObject lIntent = NewIntent("android.intent.action.SENDTO", "mailto:" + FEEDBACK_EMAIL);
		lIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.SUBJECT", "Feedback " + GetPackageName() + " " + getApplicationVersionCode());
		GetActivity().Call("startActivity", lIntent);
	}

	public void OpenMoreAppsPage()
	{
		OpenUrl(MORE_APPS_URL);
	}

	// A URL opens as is; a bare package name opens its store page.
	public void OpenUrl(string aUrlOrPackage)
	{
		if (aUrlOrPackage.Contains("://") || aUrlOrPackage.StartsWith("market:")) {
			Application.OpenURL(aUrlOrPackage);
		} else {
			Application.OpenURL("market://details?id=" + aUrlOrPackage);
		}
	}

	public string GetPackageName()
	{
		return Application.identifier;
	}

	public void shareApp()
	{
		AndroidJavaObject lIntent = NewIntent("android.intent.action.SEND", null);
		lIntent.Call<AndroidJavaObject>("setType", "text/plain");
		lIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", "Try this maze game: https://play.google.com/store/apps/details?id=" + GetPackageName());
		AndroidJavaObject lChooser = new AndroidJavaClass("android.content.Intent").CallStatic<AndroidJavaObject>("createChooser", lIntent, "Share via");
		GetActivity().Call("startActivity", lChooser);
	}

	public string getInstallerAppName()
	{
		return Application.installerName;
	}

	public void showMsg(string aMsg)
	{
		AndroidJavaClass lToast = new AndroidJavaClass("android.widget.Toast");
		lToast.CallStatic<AndroidJavaObject>("makeText", GetActivity(), aMsg, lToast.GetStatic<int>("LENGTH_SHORT")).Call("show");
	}

	public string getApplicationVersionCode()
	{
		return Application.version;
	}
}
