using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the player, as the host runs it: statics of the game reset, the scene
/// Start_Scene built, the server's answers back to their defaults, the console captured.</summary>
public class Game
{
	static Dictionary<FieldInfo, object> sStatics;
	readonly StringWriter mOut = new StringWriter();

	public Game()
	{
		if (sStatics == null)
		{
			sStatics = typeof(StartAdsHandler).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly)
				.ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (var lStatic in sStatics) lStatic.Key.SetValue(null, lStatic.Value);
		Engine.Reset();
		Console.SetOut(mOut);
		Program.Boot();
		Server.AdsStatus = null;
		Server.NoAnswer = false;
		Server.Confirmations.Clear();
		Server.Scores.Clear();
	}

	public static StudioServer Server { get { return Program.mServer; } }
	public static RequestElnonorAdsFull Ads { get { return RequestElnonorAdsFull.GetInstance(); } }

	/// <summary>Runs typed commands; returns what they printed.</summary>
	public string Do(params string[] aLines)
	{
		int lStart = mOut.GetStringBuilder().Length;
		foreach (string lLine in aLines) Program.Do(lLine);
		return mOut.ToString().Substring(lStart);
	}

	/// <summary>Calls the game's code directly, as a script of the scene would; returns what it printed.</summary>
	public string Call(Action aAction)
	{
		int lStart = mOut.GetStringBuilder().Length;
		aAction();
		return mOut.ToString().Substring(lStart);
	}

	public static string Text(string aName) { return GameObject.Find(aName).GetComponent<Text>().text; }
	public static bool Active(string aName) { return GameObject.Find(aName) != null; }

	/// <summary>From the menu: Easy level 1, the star left of the start (seeded), then the goal.</summary>
	public string CompleteEasyLevel()
	{
		return Do("tap PlayButton", "tap EasyButton", "wait 2", "hold Button_1 8", "hold Button_3 14", "wait 3");
	}
}
