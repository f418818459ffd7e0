// Stand-in for Unity's engine (UnityEngine): Time, Input, PlayerPrefs (a file in the data folder),
// Application, Screen, SystemInfo, Handheld, Debug and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
	}

	public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow, A, D, Return }

	/// <summary>The phone's touch, keys and tilt, set by the host for each frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		/// <summary>Host side: the touch goes down / up in the coming frame; cleared after it.</summary>
		public static bool touchDown, touchUp;
		/// <summary>Host side: keys held this frame, and keys that went down this frame (cleared after it).</summary>
		public static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();

		/// <summary>
		/// Only button 0 (the touch) is reported. Any other button number gives false, while Unity
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && touchDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touchUp; }
		/// <summary>
		/// An unknown key name just reads as false here, whereas Unity throws for a key name it
		/// does not know.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return pressed.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
		static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return key.ToString().ToLowerInvariant();
			}
		}
		internal static void EndFrame() { touchDown = false; touchUp = false; pressed.Clear(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs;
		static Dictionary<string, object> changed = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Engine.DataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Store()
		{
			if (prefs == null)
			{
				prefs = new Dictionary<string, JsonElement>();
				changed = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					prefs = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
				foreach (var p in prefs)
					changed[p.Key] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.TryGetInt32(out int i) ? (object)i : (object)p.Value.GetSingle();
			}
			return changed;
		}
		/// <summary>Forgets what is in memory (the next read loads the file again).</summary>
		public static void Reload() { prefs = null; }

		static T Get<T>(string key, T fallback)
		{
			if (key == null) return fallback;
			return Store().TryGetValue(key, out object v) && v is T ? (T)v : fallback;
		}
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		/// <summary>A null key stores nothing (it reads as missing); a null string is stored empty.</summary>
		public static void SetInt(string key, int value) { if (key != null) Store()[key] = value; }
		public static void SetFloat(string key, float value) { if (key != null) Store()[key] = value; }
		public static void SetString(string key, string value) { if (key != null) Store()[key] = value ?? ""; }
		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Store()));
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = 60;
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability
		{
			get { return Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// This stub only prints the URL and does not open it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static int sleepTimeout;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return "device-" + StableHash(Environment.MachineName).ToString("x8"); }
		}

		/// <summary>The same number for the same text on every start (string.GetHashCode is seeded per process).</summary>
		internal static uint StableHash(string text) { uint hash = 2166136261; foreach (char c in text) hash = (hash ^ c) * 16777619; return hash; }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			// This stub prints the path and returns true at once. No video is played, unlike
			// Unity.
			Console.WriteLine("[movie] " + path);
			return true;
		}
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode, FullScreenMovieScalingMode scaling) { return PlayFullScreenMovie(path, bgColor, mode); }
	}

	public static class Debug
	{
		/// <summary>Host side: print the game's log lines (on by default).</summary>
		public static bool printLogs = true;
		public static readonly List<string> errors = new List<string>();
		public static void Log(object message) { if (printLogs) Console.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { if (printLogs) Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { errors.Add("" + message); Console.WriteLine("[error] " + message); }
		public static void LogException(Exception e) { LogError(e.ToString()); }
	}

	/// <summary>An HTTP GET of the URL, done in the constructor.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (Engine.Offline) throw new HttpRequestException("no internet connection");
				// The request blocks here until it completes or times out, so isDone is already
				// true when the constructor returns. Unity's WWW works in the background, and
				// isDone stays false until the download finishes.
				HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult();
				text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}
		public void Dispose() { }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
