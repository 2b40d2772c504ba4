// Stand-in for the Unity engine's core: objects, components, behaviours, coroutines and the frame loop
// that the host drives on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		internal bool mDestroyed;
		public virtual string name { get { return mName; } set { mName = value; } }

		public static void Destroy(Object aObj)
		{
			if (!(aObj is null) && !aObj.mDestroyed) Engine.sToDestroy.Add(aObj);
		}

		public static void DontDestroyOnLoad(Object aObj)
		{
			Transform lRoot = aObj is GameObject lGo ? lGo.transform : ((Component)aObj).transform;
			while (!(lRoot.mParent is null)) lRoot = lRoot.mParent;
			lRoot.gameObject.mKeep = true;
		}

		public static T Instantiate<T>(T aOriginal, Transform aParent) where T : Object
		{
			// Only GameObject originals are copied: a component original becomes null through the
			// cast and Clone fails on it, while Unity's Instantiate copies the component's object
			// and returns the copy's component.
			GameObject lCopy = Engine.Clone(aOriginal as GameObject, aParent);
			lCopy.name = aOriginal.name + "(Clone)";
			return lCopy as T;
		}

		static bool Alive(Object aObj) { return !(aObj is null) && !aObj.mDestroyed; }
		public static bool operator ==(Object aA, Object aB) { return Alive(aA) || Alive(aB) ? ReferenceEquals(aA, aB) : true; }
		public static bool operator !=(Object aA, Object aB) { return !(aA == aB); }
		public override bool Equals(object aOther) { return aOther is Object lO ? this == lO : base.Equals(aOther); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActive = true, mKeep, mInScene;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject(string aName) : this(aName, new Type[0]) { }

		/// <summary>A RectTransform among the types becomes the transform, as in Unity's UI.</summary>
		public GameObject(string aName, params Type[] aComponents)
		{
			name = aName;
			transform = aComponents.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			mComponents.Add(transform);
			mInScene = true;
			Engine.sObjects.Add(this);
			foreach (Type lType in aComponents) if (lType != typeof(RectTransform)) AddComponent(lType);
		}

		internal GameObject(GameObject aSource) { name = aSource.name; tag = aSource.tag; mActive = aSource.mActive; }

		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (transform.mParent is null || transform.mParent.gameObject.activeInHierarchy); } }

		public void SetActive(bool aActive)
		{
			mActive = aActive;
			// Only Awake is run on activation; OnEnable and OnDisable are never called, unlike
			// Unity.
			if (aActive && mInScene && activeInHierarchy) Engine.AwakeTree(this);
		}

		public T GetComponent<T>() where T : class { return mComponents.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return mComponents.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			T lFound = GetComponent<T>();
			for (int i = 0; lFound == null && i < transform.childCount; i++) lFound = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return lFound;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type aType)
		{
			Component lComponent = (Component)Activator.CreateInstance(aType);
			lComponent.gameObject = this;
			mComponents.Add(lComponent);
			if (mInScene && activeInHierarchy) Engine.AwakeTree(this);
			return lComponent;
		}

		public void SendMessage(string aMethod)
		{
			// A method that no script has is skipped silently, where Unity's SendMessage logs an
			// error for a missing receiver.
			foreach (MonoBehaviour lB in mComponents.OfType<MonoBehaviour>().ToList()) Engine.Call(lB, aMethod);
		}

		/// <summary>
		/// Matches the whole name only; Unity's Find also takes a path with '/' through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string aName) { return Engine.sObjects.FirstOrDefault(o => o.name == aName && o.activeInHierarchy); }
		/// <summary>
		/// Any tag string is accepted and an unknown one gives null, where Unity throws for a tag
		/// not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string aTag) { return Engine.sObjects.FirstOrDefault(o => o.tag == aTag && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		internal virtual Component CloneFor(GameObject aOwner) { Component lC = (Component)MemberwiseClone(); lC.gameObject = aOwner; return lC; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && !mDestroyed && gameObject.activeInHierarchy; } }
		/// <summary>Per-frame work of engine components (the animator); scripts use Update.</summary>
		internal virtual void Tick() { }
	}

	public class Transform : Component
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;

		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int aIndex) { return mChildren[aIndex]; }
		/// <summary>
		/// Searches direct children by exact name only; Unity's Transform.Find also follows '/'
		/// paths to deeper children.
		/// </summary>
		public Transform Find(string aName) { return mChildren.FirstOrDefault(c => c.name == aName); }

		public void SetParent(Transform aParent)
		{
			if (!(mParent is null)) mParent.mChildren.Remove(this);
			// Keeps localPosition, so the world position moves with the new parent; Unity's
			// SetParent keeps the world position by default.
			mParent = aParent;
			if (!(aParent is null)) aParent.mChildren.Add(this);
		}

		public void SetAsLastSibling()
		{
			if (!(mParent is null)) { mParent.mChildren.Remove(this); mParent.mChildren.Add(this); }
		}

		/// <summary>World space: the parent's position plus the local (or anchored) position.</summary>
		public Vector3 position
		{
			// Parents' rotation and scale are not applied, unlike Unity's transform.
			get { return (mParent is null ? Vector3.zero : mParent.position) + localPosition; }
			set { localPosition = value - (mParent is null ? Vector3.zero : mParent.position); }
		}

		internal override Component CloneFor(GameObject aOwner)
		{
			Transform lT = (Transform)base.CloneFor(aOwner);
			lT.mParent = null;
			lT.mChildren = new List<Transform>();
			return lT;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// Equated with localPosition; in Unity the anchored position is measured from the anchors,
		/// so the two differ in general.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float aSeconds) { mSeconds = aSeconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal float mResumeAt;
		internal bool mDone;
		internal int mSteppedFrame = -1;

		/// <summary>Runs to the next yield; a WaitForSeconds sets when it resumes, anything else (null, a
		/// finished WWW) the next frame.</summary>
		internal void Step()
		{
			mSteppedFrame = Engine.FrameCount;
			try
			{
				if (!mRoutine.MoveNext()) { mDone = true; return; }
			}
			catch (Exception e) { Engine.LogException(e); mDone = true; return; }
			mResumeAt = mRoutine.Current is WaitForSeconds lW ? Engine.Time + lW.mSeconds : 0;
		}

		internal bool Ready { get { return mSteppedFrame != Engine.FrameCount && Engine.Time >= mResumeAt - 1e-4f; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted;

		public Coroutine StartCoroutine(IEnumerator aRoutine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine lC = new Coroutine { mOwner = this, mRoutine = aRoutine };
			lC.Step();
			if (!lC.mDone) Engine.sCoroutines.Add(lC);
			return lC;
		}

		/// <summary>Runs the named method of this script; logs Unity's message when there is none.</summary>
		public Coroutine StartCoroutine(string aMethodName)
		{
			MethodInfo lMethod = Engine.Method(GetType(), aMethodName);
			if (lMethod == null || !typeof(IEnumerator).IsAssignableFrom(lMethod.ReturnType))
			{
				Debug.LogError("Coroutine '" + aMethodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)lMethod.Invoke(this, null));
		}

		internal override Component CloneFor(GameObject aOwner)
		{
			MonoBehaviour lB = (MonoBehaviour)base.CloneFor(aOwner);
			lB.mAwoken = lB.mStarted = false;
			return lB;
		}
	}

	/// <summary>
	/// The player loop that Unity runs; the host registers scene builders and prefabs, sets the input
	/// and calls Frame. Each frame: a pending scene load, Start, FixedUpdate, Update (and engine
	/// components), coroutines, trigger checks, OnGUI, then the destroys of the frame.
	/// </summary>
	public static class Engine
	{
		public static float DeltaTime = 1f / 30f;
		public static float Time { get; private set; }
		public static int FrameCount { get; private set; }
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
		public static readonly List<string> Draws = new List<string>();
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<Object> sToDestroy = new List<Object>();
		static HashSet<(Collider2D, Collider2D)> sTouching = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		static string sPendingScene;

		public static IEnumerable<GameObject> Objects { get { return sObjects; } }

		public static void LoadScene(string aName)
		{
			if (Scenes.ContainsKey(aName)) sPendingScene = aName;
			else Debug.LogError("Scene '" + aName + "' couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Takes a tree built with new GameObject out of the scene and serves it to Resources.Load.</summary>
		public static void AddPrefab(string aPath, GameObject aRoot)
		{
			ForTree(aRoot, o => { o.mInScene = false; sObjects.Remove(o); });
			Prefabs[aPath] = aRoot;
		}

		public static void Run(float aSeconds)
		{
			for (int i = (int)Math.Ceiling(aSeconds / DeltaTime - 1e-3); i > 0 && !QuitRequested; i--) Frame();
		}

		/// <summary>Builds a requested scene in place of every root not kept by DontDestroyOnLoad.</summary>
		public static void LoadPending()
		{
			if (sPendingScene == null) return;
			string lScene = sPendingScene;
			sPendingScene = null;
			foreach (GameObject lRoot in sObjects.Where(o => o.transform.mParent is null && !o.mKeep).ToList()) DestroyNow(lRoot);
			sObjects.RemoveAll(o => o.mDestroyed);
			ActiveScene = lScene;
			Debug.Log("Scene " + lScene);
			Scenes[lScene]();
		}

		public static void Frame()
		{
			LoadPending();
			List<Behaviour> lBehaviours = sObjects.SelectMany(o => o.mComponents.OfType<Behaviour>()).ToList();
			foreach (MonoBehaviour lB in lBehaviours.OfType<MonoBehaviour>())
			{
				if (lB.isActiveAndEnabled && !lB.mStarted) { lB.mStarted = true; Call(lB, "Start"); }
			}
			// FixedUpdate runs exactly once per frame whatever DeltaTime is; Unity runs it zero or
			// more times per frame on its own fixed timestep.
			foreach (MonoBehaviour lB in lBehaviours.OfType<MonoBehaviour>()) if (lB.mStarted && lB.isActiveAndEnabled) Call(lB, "FixedUpdate");
			foreach (Behaviour lB in lBehaviours)
			{
				if (!lB.isActiveAndEnabled) continue;
				if (lB is MonoBehaviour lM) { if (lM.mStarted) Call(lM, "Update"); }
				else lB.Tick();
			}
			foreach (Coroutine lC in sCoroutines.ToList())
			{
				if (lC.mOwner.mDestroyed || !lC.mOwner.gameObject.activeInHierarchy) lC.mDone = true;
				else if (lC.Ready) lC.Step();
			}
			sCoroutines.RemoveAll(c => c.mDone);
			// Triggers are checked after Update and coroutines, while Unity sends trigger messages
			// from the physics step that follows FixedUpdate, before Update.
			CheckTriggers();
			Draws.Clear();
			foreach (MonoBehaviour lB in lBehaviours.OfType<MonoBehaviour>()) if (lB.isActiveAndEnabled) Call(lB, "OnGUI");
			foreach (Object lObj in sToDestroy.ToList()) DestroyNow(lObj);
			sToDestroy.Clear();
			sObjects.RemoveAll(o => o.mDestroyed);
			Input.EndFrame();
			Time += DeltaTime;
			FrameCount++;
		}

		/// <summary>Clears the scene, clock, input and saved prefs, as a fresh start of the player.</summary>
		public static void Reset()
		{
			sObjects.Clear(); sCoroutines.Clear(); sToDestroy.Clear(); sTouching.Clear(); Draws.Clear();
			sPendingScene = null; ActiveScene = null; QuitRequested = false; Time = 0; FrameCount = 0;
			PlayerPrefs.sValues.Clear();
			Input.Clear();
			Random.InitState(0);
			Application.Reset();
		}

		internal static void ForTree(GameObject aRoot, Action<GameObject> aAction)
		{
			aAction(aRoot);
			foreach (Transform lChild in aRoot.transform.mChildren.ToList()) ForTree(lChild.gameObject, aAction);
		}

		static void DestroyNow(Object aObj)
		{
			// OnDestroy is never sent to destroyed scripts, where Unity calls it.
			if (aObj is GameObject lGo)
			{
				lGo.transform.SetParent(null);
				ForTree(lGo, o => { o.mDestroyed = true; o.mComponents.ForEach(c => c.mDestroyed = true); });
			}
			else if (aObj is Component lC) { lC.mDestroyed = true; lC.gameObject.mComponents.Remove(lC); }
		}

		internal static void AwakeTree(GameObject aRoot)
		{
			if (!aRoot.mActive) return;
			foreach (MonoBehaviour lB in aRoot.mComponents.OfType<MonoBehaviour>().ToList())
			{
				if (!lB.mAwoken) { lB.mAwoken = true; Call(lB, "Awake"); }
			}
			foreach (Transform lChild in aRoot.transform.mChildren.ToList()) AwakeTree(lChild.gameObject);
		}

		internal static GameObject Clone(GameObject aSource, Transform aParent)
		{
			GameObject lCopy = new GameObject(aSource);
			// Each component is a shallow MemberwiseClone, so lists, arrays and references into
			// the source tree stay shared, where Unity copies serialized data and points in-tree
			// references at the copies.
			foreach (Component lC in aSource.mComponents) lCopy.mComponents.Add(lC.CloneFor(lCopy));
			lCopy.transform = lCopy.GetComponent<Transform>();
			lCopy.transform.SetParent(aParent);
			foreach (Transform lChild in aSource.transform.mChildren) Clone(lChild.gameObject, lCopy.transform);
			if (aParent is null || aParent.gameObject.mInScene)
			{
				ForTree(lCopy, o => { o.mInScene = true; sObjects.Add(o); });
				if (lCopy.activeInHierarchy) AwakeTree(lCopy);
			}
			return lCopy;
		}

		internal static MethodInfo Method(Type aType, string aName)
		{
			if (sMethods.TryGetValue((aType, aName), out MethodInfo lFound)) return lFound;
			for (Type lT = aType; lFound == null && lT != typeof(MonoBehaviour); lT = lT.BaseType)
				lFound = lT.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == aName);
			return sMethods[(aType, aName)] = lFound;
		}

		/// <summary>Calls a script's message method by name, private or not, as Unity does; a method
		/// that returns IEnumerator runs as a coroutine. Exceptions are logged and the frame goes on.</summary>
		internal static void Call(MonoBehaviour aB, string aName, params object[] aArgs)
		{
			MethodInfo lMethod = Method(aB.GetType(), aName);
			if (lMethod == null) return;
			try
			{
				object lResult = lMethod.Invoke(aB, lMethod.GetParameters().Length == 0 ? null : aArgs);
				if (lResult is IEnumerator lRoutine) aB.StartCoroutine(lRoutine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception aE)
		{
			Debug.LogError(aE.GetType().Name + ": " + aE.Message + " " + aE.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		internal static List<Collider2D> Colliders()
		{
			return sObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.mComponents.OfType<Collider2D>()).Where(c => c.enabled).ToList();
		}

		/// <summary>OnTriggerEnter2D goes to each side's scripts when two colliders start to overlap.</summary>
		static void CheckTriggers()
		{
			List<Collider2D> lAll = Colliders();
			HashSet<(Collider2D, Collider2D)> lNow = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D lA in lAll.Where(c => c.gameObject.mComponents.OfType<MonoBehaviour>().Any(b => Method(b.GetType(), "OnTriggerEnter2D") != null)))
			{
				foreach (Collider2D lB in lAll)
				{
					if (lB.gameObject == lA.gameObject || !lA.Overlaps(lB)) continue;
					lNow.Add((lA, lB));
					if (sTouching.Contains((lA, lB))) continue;
					// Only the enter message is raised; OnTriggerStay2D and OnTriggerExit2D never
					// come, unlike Unity.
					foreach (MonoBehaviour lScript in lA.gameObject.mComponents.OfType<MonoBehaviour>().ToList()) Call(lScript, "OnTriggerEnter2D", lB);
				}
			}
			sTouching = lNow;
		}
	}
}
