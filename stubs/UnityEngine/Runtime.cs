// Stands in for Unity's runtime services: Time, Application, Debug, PlayerPrefs (kept in
// PlayerPrefs.txt in the working directory), Input and GUI (both set and read by the host),
// Screen, SystemInfo and the Android Java bridge type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Everything here is static state shared by the whole process. Time, Input and GUI have Reset
	/// methods that return them to their start values. GUI gathers the labels drawn between
	/// BeginFrame and EndFrame into one list and makes it visible in drawn only at EndFrame.
	/// </summary>
	public static class Time
	{
		public static float time, timeScale = 1f;
		public static int frameCount;
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Frame time here is fixed at 0.02 seconds scaled by timeScale, and fixedDeltaTime cannot
		/// be set; Unity measures each frame's real length and lets fixedDeltaTime be changed.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
		internal static void Reset() { time = 0; timeScale = 1f; frameCount = 0; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, WP8Player = 20
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	public static class Application
	{
		/// <summary>Set by the host at start.</summary>
		public static RuntimePlatform platform { get; set; }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return Engine.scenes.Count; } }
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(Engine.scenes[index].Key); }
		/// <summary>
		/// The level loads at once and the operation is already done; Unity loads over later frames
		/// and reports progress.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { Engine.LoadLevel(name); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.ToString())));
		}

		/// <summary>Host hook: reads PlayerPrefs.txt again, as a new player start does.</summary>
		public static void Load()
		{
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), value = Unescape(p[2]);
				if (p[0] == "int") values[key] = int.Parse(value);
				else if (p[0] == "float") values[key] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				else values[key] = value;
			}
		}
	}

	public enum KeyCode { None = 0, Space = 32, B = 98, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int fingerId;
	}

	/// <summary>Input as the host sets it for the coming frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static float mouseX;

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		/// <summary>
		/// Only "Mouse X" gives a value here and every other axis reads 0; Unity reads the axes set
		/// up in its input settings.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse X" ? mouseX : 0f; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void Reset() { keysDown.Clear(); touches.Clear(); mouseHeld = false; mouseX = 0; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The stub gives a fixed string chosen by platform; Unity reports the device's real
		/// operating system.
		/// </summary>
		public static string operatingSystem { get { return Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 7.0" : "Android OS 4.4"; } }
	}

	/// <summary>Immediate-mode GUI: what was drawn last frame is kept for the host's show command.</summary>
	public static class GUI
	{
		static List<string> drawing = new List<string>();
		public static List<string> drawn = new List<string>();
		/// <summary>Host hook: the label of the button to press on the next frame; the press lasts that frame.</summary>
		public static string press;

		public static void Box(Rect position, string text) { drawing.Add("box: " + text); }
		public static bool Button(Rect position, string text)
		{
			drawing.Add("button: " + text);
			if (press != text) return false;
			press = null;
			return true;
		}
		internal static void BeginFrame() { drawing = new List<string>(); }
		internal static void EndFrame() { drawn = drawing; press = null; }
		internal static void Reset() { drawing = new List<string>(); drawn = new List<string>(); press = null; }
	}

	public class AndroidJavaObject
	{
	}
}
