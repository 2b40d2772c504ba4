// Stand-in for Unity's value types, services and device: maths, input, 2D physics, resources,
// prefs, GUI, audio, animator, WWW (a real HTTP GET) and the Android bridge (prints every call).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's types for a console host, with each imitation doing less than the real
	/// type. Logging, audio, URL opening and Android calls print a line instead of acting. GUI
	/// draws are recorded as text instead of drawn. Textures keep only their width and height, with
	/// no pixels.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float aX, float aY) { x = aX; y = aY; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector2(Vector3 aV) { return new Vector2(aV.x, aV.y); }
		public static implicit operator Vector3(Vector2 aV) { return new Vector3(aV.x, aV.y, 0); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float aX, float aY, float aZ) { x = aX; y = aY; z = aZ; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 aA, Vector3 aB) { return new Vector3(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z); }
		public static Vector3 operator -(Vector3 aA, Vector3 aB) { return new Vector3(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z); }
		/// <summary>
		/// Prints only x and y, while Unity's Vector3 prints all three components.
		/// </summary>
		public override string ToString() { return ((Vector2)this).ToString(); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float aX, float aY, float aWidth, float aHeight) { x = aX; y = aY; width = aWidth; height = aHeight; }
		public override string ToString() { return "(x:" + x.ToString("0.0") + ", y:" + y.ToString("0.0") + ", width:" + width.ToString("0.0") + ", height:" + height.ToString("0.0") + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float aR, float aG, float aB, float aA = 1) { r = aR; g = aG; b = aB; a = aA; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public enum KeyCode { None, Escape, LeftArrow, UpArrow, RightArrow, DownArrow }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public class SerializeField : Attribute { }

	public static class Debug
	{
		public static void Log(object aMessage) { Console.WriteLine(aMessage); }
		public static void LogError(object aMessage) { Console.WriteLine("Error: " + aMessage); }
	}

	public static class Random
	{
		/// <summary>
		/// The seed is fixed at 0, so every run draws the same numbers until InitState is called,
		/// whereas Unity picks a different seed at each start.
		/// </summary>
		static System.Random sRandom = new System.Random(0);
		public static void InitState(int aSeed) { sRandom = new System.Random(aSeed); }
		public static int Range(int aMin, int aMax) { return aMax <= aMin ? aMin : sRandom.Next(aMin, aMax); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields set to 480 by 800, whereas Unity's are read-only values
		/// read from the device's screen.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public static class PlayerPrefs
	{
		internal static SortedDictionary<string, object> sValues = new SortedDictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> All { get { return sValues; } }
		public static int GetInt(string aKey, int aDefault = 0) { return sValues.TryGetValue(aKey, out object lV) && lV is int lI ? lI : aDefault; }
		public static void SetInt(string aKey, int aValue) { sValues[aKey] = aValue; }
		public static string GetString(string aKey, string aDefault = "") { return sValues.TryGetValue(aKey, out object lV) && lV is string lS ? lS : aDefault; }
		public static void SetString(string aKey, string aValue) { sValues[aKey] = aValue; }

		/// <summary>The host's, at its start: the prefs that the last run kept in the file, as the device keeps them.</summary>
		public static void Load(string aPath)
		{
			if (!File.Exists(aPath)) return;
			foreach (var lPref in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(aPath)))
				sValues[lPref.Key] = lPref.Value.ValueKind == JsonValueKind.Number ? lPref.Value.GetInt32() : lPref.Value.GetString();
		}

		/// <summary>The host's, when the run ends: writes the prefs, as Unity saves them when the game quits.</summary>
		public static void Save(string aPath) { File.WriteAllText(aPath, JsonSerializer.Serialize(sValues)); }
	}

	/// <summary>Key and mouse state set by the host for the coming frame; Down and Up hold for the
	/// frame of the change only.</summary>
	public static class Input
	{
		static HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sLastKeys = new HashSet<KeyCode>();
		static bool sMouse, sLastMouse;
		public static Vector3 mousePosition;
		public static void SetKey(KeyCode aKey, bool aDown) { if (aDown) sKeys.Add(aKey); else sKeys.Remove(aKey); }
		public static void SetMouse(bool aDown, Vector3 aPosition) { sMouse = aDown; mousePosition = aPosition; }
		public static bool GetKey(KeyCode aKey) { return sKeys.Contains(aKey); }
		public static bool GetKeyDown(KeyCode aKey) { return sKeys.Contains(aKey) && !sLastKeys.Contains(aKey); }
		/// <summary>
		/// Only button 0 is known here, whereas Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int aButton) { return aButton == 0 && sMouse; }
		public static bool GetMouseButtonDown(int aButton) { return aButton == 0 && sMouse && !sLastMouse; }
		public static bool GetMouseButtonUp(int aButton) { return aButton == 0 && !sMouse && sLastMouse; }
		internal static void EndFrame() { sLastKeys = new HashSet<KeyCode>(sKeys); sLastMouse = sMouse; }
		internal static void Clear() { sKeys.Clear(); sLastKeys.Clear(); sMouse = sLastMouse = false; mousePosition = Vector3.zero; }
	}

	public abstract class Collider2D : Behaviour
	{
		internal abstract Vector2 HalfSize { get; }
		internal abstract bool Contains(Vector2 aPoint);

		/// <summary>Circle pairs by distance; anything with a box by the box's nearest point (a circle
		/// side then counts as its bounding square).</summary>
		internal bool Overlaps(Collider2D aOther)
		{
			Vector2 lA = transform.position, lB = aOther.transform.position;
			float lDx = Math.Abs(lA.x - lB.x), lDy = Math.Abs(lA.y - lB.y);
			if (this is CircleCollider2D lC1 && aOther is CircleCollider2D lC2) return lDx * lDx + lDy * lDy < (lC1.radius + lC2.radius) * (lC1.radius + lC2.radius);
			return lDx < HalfSize.x + aOther.HalfSize.x && lDy < HalfSize.y + aOther.HalfSize.y;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 HalfSize { get { return new Vector2(radius, radius); } }
		internal override bool Contains(Vector2 aPoint)
		{
			Vector2 lC = transform.position;
			return (aPoint.x - lC.x) * (aPoint.x - lC.x) + (aPoint.y - lC.y) * (aPoint.y - lC.y) <= radius * radius;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 HalfSize { get { return new Vector2(size.x / 2, size.y / 2); } }
		internal override bool Contains(Vector2 aPoint)
		{
			Vector2 lC = transform.position;
			// The test ignores the transform's rotation and scale and has no offset, all of which
			// Unity's colliders take into account.
			return Math.Abs(aPoint.x - lC.x) <= size.x / 2 && Math.Abs(aPoint.y - lC.y) <= size.y / 2;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 aPoint) { return OverlapPointAll(aPoint).FirstOrDefault(); }
		public static Collider2D[] OverlapPointAll(Vector2 aPoint) { return Engine.Colliders().Where(c => c.Contains(aPoint)).ToArray(); }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int aWidth, int aHeight) { width = aWidth; height = aHeight; name = "Texture2D"; }
		/// <summary>
		/// Does nothing, whereas Unity's SetPixel stores the pixel.
		/// </summary>
		public void SetPixel(int aX, int aY, Color aColor) { }
		public void Apply() { }

		/// <summary>The size from a PNG's header, or null when the bytes are no PNG.</summary>
		internal static Texture2D FromPng(byte[] aBytes, string aName)
		{
			if (aBytes == null || aBytes.Length < 24 || aBytes[1] != 'P' || aBytes[2] != 'N' || aBytes[3] != 'G') return null;
			int lW = aBytes[16] << 24 | aBytes[17] << 16 | aBytes[18] << 8 | aBytes[19];
			int lH = aBytes[20] << 24 | aBytes[21] << 16 | aBytes[22] << 8 | aBytes[23];
			return new Texture2D(lW, lH) { name = aName };
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored, whereas Unity's Sprite.Create uses both.
		/// </summary>
		public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot) { return new Sprite { texture = aTexture, name = aTexture.name }; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		/// <summary>A registered prefab, else Resources/&lt;path&gt;.txt as a TextAsset or .png as a
		/// Texture2D beside the program; null when missing or of another type.</summary>
		public static Object Load(string aPath, Type aType = null)
		{
			if (!Engine.Prefabs.TryGetValue(aPath, out GameObject lPrefab) || lPrefab.mDestroyed) lPrefab = null;
			if (!sLoaded.TryGetValue(aPath, out Object lAsset))
			{
				string lFile = Path.Combine(AppContext.BaseDirectory, "Resources", aPath);
				if (File.Exists(lFile + ".txt")) lAsset = new TextAsset { name = aPath, text = File.ReadAllText(lFile + ".txt") };
				else if (File.Exists(lFile + ".png")) lAsset = Texture2D.FromPng(File.ReadAllBytes(lFile + ".png"), aPath);
				if (lAsset != null) sLoaded[aPath] = lAsset;
			}
			Object lResult = (Object)lPrefab ?? lAsset;
			return lResult != null && (aType == null || aType.IsInstanceOfType(lResult)) ? lResult : null;
		}
	}

	public static class Application
	{
		public static string identifier { get; internal set; }
		public static string installerName { get; internal set; }
		public static string version { get; internal set; }
		public static NetworkReachability internetReachability { get; internal set; }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		static Application() { Reset(); }

		internal static void Reset()
		{
			identifier = "com.example.mazegame";
			installerName = string.Empty;
			version = "1.0";
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void LoadLevel(string aName) { Engine.LoadScene(aName); }
		/// <summary>
		/// Only logs the address, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string aUrl) { Debug.Log("Application.OpenURL: " + aUrl); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>
		/// Adds a line of text to Engine.Draws instead of drawing to the screen as Unity does.
		/// </summary>
		public static void DrawTexture(Rect aRect, Texture aTexture) { Engine.Draws.Add((aTexture == null ? "null" : aTexture.name) + " at " + aRect + " alpha " + color.a.ToString("0.0")); }
	}

	public class AudioClip : Object
	{
		public AudioClip(string aName) { name = aName; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only logs, and isPlaying stays true until Stop is called, whereas in Unity it turns
		/// false once a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; Debug.Log("Audio " + name + ": play " + clip + (loop ? " (loop)" : "")); }
		public void Stop() { if (isPlaying) Debug.Log("Audio " + name + ": stop " + clip); isPlaying = false; }
		public void PlayOneShot(AudioClip aClip) { Debug.Log("Audio " + name + ": one shot " + aClip); }
	}

	/// <summary>Plays one clip of clipLength seconds each time its object is shown, then sends
	/// eventFunction to the object's scripts, as an animation event at the clip's end.</summary>
	public class Animator : Behaviour
	{
		public float clipLength = 1;
		public string eventFunction;
		float mElapsed;
		int mLastFrame = -2;

		internal override void Tick()
		{
			if (mLastFrame != Engine.FrameCount - 1) mElapsed = 0;
			mLastFrame = Engine.FrameCount;
			if (eventFunction == null || mElapsed > clipLength) return;
			mElapsed += Engine.DeltaTime;
			if (mElapsed > clipLength) gameObject.SendMessage(eventFunction);
		}
	}

	/// <summary>A real HTTP GET, finished before the constructor returns, so `yield return www`
	/// resumes on the next frame; proxies come from HttpClient.DefaultProxy.</summary>
	public class WWW
	{
		static HttpClient sClient;
		byte[] mBytes = new byte[0];
		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }
		public Texture2D texture { get { return Texture2D.FromPng(mBytes, url) ?? new Texture2D(8, 8) { name = url }; } }

		public WWW(string aUrl)
		{
			url = aUrl;
			try
			{
				if (sClient == null) sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage lResponse = sClient.GetAsync(aUrl).GetAwaiter().GetResult();
				mBytes = lResponse.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!lResponse.IsSuccessStatusCode) error = (int)lResponse.StatusCode + " " + lResponse.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		public static string EscapeURL(string aText) { return Uri.EscapeDataString(aText); }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string aMessage) : base(aMessage) { }
	}

	/// <summary>The device: prints each call and answers with another stand-in object (or the
	/// default for values). Its package manager knows one installed package, Application.identifier.</summary>
	public class AndroidJavaObject
	{
		protected string mClassName;

		public AndroidJavaObject(string aClassName, params object[] aArgs)
		{
			mClassName = aClassName;
			if (aArgs != null && !(this is AndroidJavaClass)) Debug.Log("Android: new " + aClassName + "(" + Join(aArgs) + ")");
		}

		static string Join(object[] aArgs) { return string.Join(", ", aArgs.Select(a => a is string ? "\"" + a + "\"" : a + "")); }

		public void Call(string aMethod, params object[] aArgs) { Invoke<object>(aMethod, aArgs); }
		public T Call<T>(string aMethod, params object[] aArgs) { return Invoke<T>(aMethod, aArgs); }
		public T CallStatic<T>(string aMethod, params object[] aArgs) { return Invoke<T>(aMethod, aArgs); }
		public T GetStatic<T>(string aField) { return Invoke<T>(aField, null); }

		T Invoke<T>(string aMember, object[] aArgs)
		{
			Debug.Log("Android: " + mClassName + "." + aMember + (aArgs == null ? "" : "(" + Join(aArgs) + ")"));
			if (aMember == "getPackageInfo" && !Equals(aArgs[0], Application.identifier)) throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + aArgs[0]);
			if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
			if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
			string lClass = aMember == "currentActivity" ? "android.app.Activity" : aMember == "getPackageManager" ? "android.content.pm.PackageManager" : mClassName + "." + aMember + "()";
			return (T)(object)new AndroidJavaObject(lClass, null);
		}

		public override string ToString() { return mClassName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string aClassName) : base(aClassName) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = string.Empty; }

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class InputField : Behaviour { public string text = string.Empty; }

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action> mListeners = new List<Action>();
			public void AddListener(Action aAction) { mListeners.Add(aAction); }
			public void Invoke() { mListeners.ForEach(a => a()); }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string aName) { Engine.LoadScene(aName); }
	}
}
