using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a fresh data folder, with the game's static state as the process began.
public static class Game
{
	static Dictionary<FieldInfo, object> initial;
	static string data;

	// The game server's URLs are settings: this run's server takes a free port on this machine.
	static Game()
	{
		// Port 0 lets the system choose a free port. It is released again so the game server can
		// bind it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		GlobalData.ServerDateURL = "http://127.0.0.1:" + port + "/date";
		GlobalData.RankURL = "http://127.0.0.1:" + port + "/rank";
	}

	// keepData: start again on the last start's data folder (a restart of the app), not a fresh one.
	public static void Start(string scene = "intro_level", bool keepData = false)
	{
		Restore();
		// Each start gets a new Guid folder, so saved prefs and files never carry over between
		// tests.
		if (!keepData || data == null)
			data = Path.Combine(Path.GetTempPath(), "trainbrain-tests", Guid.NewGuid().ToString("N"));
		Engine.Reset(data);
		Engine.SceneBuilder = Scenes.Build;
		GameServer.Start(GlobalData.ServerDateURL, GlobalData.RankURL);
		GameServer.Clear();
		Engine.LoadLevel(scene);
		Engine.Step();
	}

	/// <summary>
	/// These are the game assembly's statics plus AndroidSide's. Constants, readonly fields and
	/// delegates are skipped.
	/// </summary>
	static IEnumerable<FieldInfo> Statics()
	{
		return typeof(MainMenu).Assembly.GetTypes().Concat(new[] { typeof(AndroidSide) })
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsSubclassOf(typeof(Delegate)));
	}

	/// <summary>
	/// Arrays are copied element by element, so writes into a static array never reach the
	/// snapshot. Other objects are shared as they are.
	/// </summary>
	static object Copy(object v)
	{
		Array a = v as Array;
		if (a == null)
			return v;
		Array c = (Array)a.Clone();
		for (int i = 0; i < c.Length; i++)
			c.SetValue(Copy(c.GetValue(i)), i);
		return c;
	}

	static void Restore()
	{
		// The snapshot is taken at the first Start, after the static constructor set the URLs.
		// Restore therefore also undoes a test's change of RankURL.
		if (initial == null)
			initial = Statics().ToDictionary(f => f, f => Copy(f.GetValue(null)));
		foreach (KeyValuePair<FieldInfo, object> f in initial)
			f.Key.SetValue(null, Copy(f.Value));
	}

	public static T Static<T>(Type type, string field)
	{
		return (T)type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
	}

	public static int MenuState { get { return MainMenu.GetMainMenuState(); } }

	public static IEnumerable<Engine.DrawnItem> Buttons(string texture)
	{
		return Engine.Drawn.Where(i => i.Kind == "button" && i.Texture == texture);
	}

	public static bool Shows(string texture)
	{
		return Engine.Drawn.Any(i => i.Texture == texture);
	}

	public static bool Says(string text)
	{
		return Engine.Drawn.Any(i => i.Kind == "label" && i.Text == text);
	}

	// Clicks the centre of the n-th button drawn with that texture in the last frame.
	public static void Press(string texture, int n = 0)
	{
		// For a missing n this gives null, so the assert lists the drawn buttons rather than
		// failing on a null.
		Engine.DrawnItem b = Buttons(texture).ElementAtOrDefault(n);
		Assert.True(b != null, "no button " + texture + " on screen: " + string.Join(", ", Engine.Drawn.Where(i => i.Kind == "button").Select(i => i.Texture)));
		Engine.Click(b.Rect.x + b.Rect.width / 2, b.Rect.y + b.Rect.height / 2);
	}

	// From the info screen to the main menu: the login button, then the daily gift when it shows.
	public static void ToMenu()
	{
		Press("Buttons/play_entergame");
		Engine.Run(0.5f);
		if (Shows("Buttons/logingift_getbtn"))
			Press("Buttons/logingift_getbtn");
		Engine.Run(0.5f);
		Assert.Equal(2, MenuState);
	}

	// On to world 0's level selection.
	public static void ToLevels()
	{
		ToMenu();
		Press("Buttons/playbg");
		Engine.Run(1.5f);
		Press("Worlds/world_industrial");
		Engine.Run(1.5f);
		Assert.Equal(4, MenuState);
	}

	// The locale's text for a key (it must be there: an unknown key comes back as it is).
	public static string L(string key, string name = null, string value = null)
	{
		string text = LocaleManager.getLiteral(key, name, value);
		Assert.NotEqual(key, text);
		return text;
	}

	public static string[] Toasts()
	{
		// "showToast: " is 11 characters.
		return AndroidSide.Calls.Where(c => c.StartsWith("showToast: ")).Select(c => c.Substring(11)).ToArray();
	}

	public static bool Logged(string part)
	{
		return Engine.Log.Any(l => l.Contains(part));
	}
}
