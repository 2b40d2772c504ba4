// Stand-in for the Unity player on the device: starts the studio's server stand-in on loopback,
// loads Start_Scene and plays the frames that typed commands (standard input, one a line) ask for;
// keeps the PlayerPrefs in PlayerPrefs.json beside the program from one run to the next.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;

namespace UnityHost
{
	/// <summary>
	/// Frames run only when a typed command asks for them, whereas the Unity player runs frames
	/// continuously. A tap calls the button's listeners directly, with no hit test of the pointer
	/// as Unity's event system would make.
	/// </summary>
	public static class Program
	{
		public static StudioServer mServer;

		/// <summary>Starts the server, points the studio's host names at it and registers the scenes.</summary>
		public static void Boot()
		{
			if (mServer == null)
			{
				mServer = StudioServer.Start();
				HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + mServer.Port);
				Scenes.Register();
			}
			Engine.LoadScene("Start_Scene");
			Engine.LoadPending();
		}

		public static void Main()
		{
			string lPrefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
			PlayerPrefs.Load(lPrefs);
			Boot();
			string lLine;
			while (!Engine.QuitRequested && (lLine = Console.ReadLine()) != null)
			{
				if (lLine.Trim().Length > 0) Do(lLine);
			}
			mServer.Stop();
			PlayerPrefs.Save(lPrefs);
		}

		static GameObject Active(string aName)
		{
			GameObject lObj = GameObject.Find(aName);
			if (lObj == null) Console.WriteLine("No active object " + aName);
			return lObj;
		}

		/// <summary>Runs one typed command and the frames it takes; prints what it shows.</summary>
		public static void Do(string aLine)
		{
			Console.WriteLine("> " + aLine);
			string[] lArgs = aLine.Trim().Split(' ');
			string lRest = string.Join(" ", lArgs.Skip(2));
			GameObject lObj;
			try
			{
				switch (lArgs[0])
				{
				case "tap":
					if ((lObj = Active(lArgs[1])) != null) lObj.GetComponent<Button>().onClick.Invoke();
					Engine.Frame();
					break;
				case "hold":
					if ((lObj = Active(lArgs[1])) == null) break;
					Input.SetMouse(true, lObj.transform.position);
					for (int i = int.Parse(lArgs[2]); i > 0; i--) Engine.Frame();
					Input.SetMouse(false, Input.mousePosition);
					Engine.Frame();
					break;
				case "key":
					Input.SetKey(KeyCode.Escape, true);
					Engine.Frame();
					Input.SetKey(KeyCode.Escape, false);
					Engine.Frame();
					break;
				case "wait":
					Engine.Run(float.Parse(lArgs[1], System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "load":
					Engine.LoadScene(lArgs[1]);
					Engine.Frame();
					break;
				case "type":
					if ((lObj = Active(lArgs[1])) != null) lObj.GetComponent<InputField>().text = lRest;
					break;
				case "set":
					if ((lObj = Active(lArgs[1])) != null) Scenes.Inspect(lObj.GetComponents<Component>().First(c => c.GetType().Name == lArgs[2]), lArgs[3], lArgs[4]);
					break;
				case "show":
					foreach (GameObject lO in Engine.Objects.Where(o => lArgs[1].EndsWith("*") ? o.name.StartsWith(lArgs[1].TrimEnd('*')) : o.name == lArgs[1]))
					{
						Console.WriteLine(lO.name + ": " + (lO.activeInHierarchy ? "active" : "inactive") + " at " + lO.transform.position
							+ (lO.GetComponent<Text>() != null ? " text \"" + lO.GetComponent<Text>().text + "\"" : "")
							+ (lO.GetComponent<InputField>() != null ? " input \"" + lO.GetComponent<InputField>().text + "\"" : "")
							+ (lO.GetComponent<Image>() != null ? " sprite " + lO.GetComponent<Image>().sprite : ""));
					}
					break;
				case "prefs":
					foreach (var lPref in PlayerPrefs.All) Console.WriteLine(lPref.Key + " = " + lPref.Value);
					break;
				case "gui":
					Engine.Draws.ForEach(Console.WriteLine);
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.WriteLine("Commands: tap <object> | hold <object> <frames> | key escape | wait <seconds> | load <scene> | type <object> <text> | set <object> <component> <field> <value> | show <object>[*] | prefs | gui | quit");
					break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException || e is NullReferenceException)
			{
				Console.WriteLine("Cannot do that: " + e.Message);
			}
		}
	}
}
