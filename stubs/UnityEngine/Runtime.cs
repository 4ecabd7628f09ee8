// Engine stand-in: UnityEngine's Time, Screen, Application, PlayerPrefs, Debug, SystemInfo, Input and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// This stub fixes the size at 1280 by 720, unlike Unity, which reports the actual screen
		/// or window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// This stub always gives Android, unlike Unity, which reports the platform the player is
		/// running on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string persistentDataPath { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string File_ => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Reload()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(File_)) return;
			foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(File_)))
				prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
		}
		public static void Save() => File.WriteAllText(File_, JsonSerializer.Serialize(prefs));

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => prefs[key] = value;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message?.ToString() ?? "Null";
			Console.WriteLine(s);
			Engine.Log.Add(s);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "5a1e7c0de0000000000000000000b7a1";
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool down, held;
		internal static KeyCode keyUp;
		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && key == keyUp;
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
		public void AddField(string name, int value) => AddField(name, value.ToString());
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string error { get; }
		public string text { get; } = "";

		public WWW(string url) : this(url, null) { }
		/// <summary>
		/// Here the request runs to completion inside the constructor, up to the five-second
		/// timeout, so text or error is set on return. Unity's WWW downloads in the background and
		/// is yielded on until done.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://")) { text = File.ReadAllText(new Uri(url).LocalPath); return; }
				var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
				using var res = client.Send(req);
				using var r = new StreamReader(res.Content.ReadAsStream());
				string body = r.ReadToEnd();
				if (res.IsSuccessStatusCode) text = body;
				else error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e is System.Threading.Tasks.TaskCanceledException ? "Timeout" : (e.InnerException ?? e).Message);
			}
		}
	}
}
