// Stand-in for the Unity engine's runtime services: Time, Input, Screen, PlayerPrefs, Resources, Application, Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt; time += dt;
		}
	}

	public enum KeyCode
	{
		Escape, A, Q, S, W
	}

	public static class Input
	{
		static Vector3 mouse;
		static readonly bool[] down = new bool[3], held = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// The host's side: what the player does in the coming frame.
		public static void MouseDown(float x, float y) { mouse = new Vector3(x, y, 0); down[0] = true; held[0] = true; }
		public static void MouseUp(float x, float y) { mouse = new Vector3(x, y, 0); up[0] = true; held[0] = false; }
		public static void MouseMove(float x, float y) { mouse = new Vector3(x, y, 0); }
		public static void KeyPress(KeyCode key) { keysDown.Add(key); }
		internal static void EndFrame() { for (int i = 0; i < 3; i++) { down[i] = false; up[i] = false; } keysDown.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed and writable, while Unity reports the real display and gives no
		/// setter.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	// Kept in <data>/prefs.txt, one "type key value" line each, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string valuesFile;
		static string File { get { return Path.Combine(Application.dataFolder, "prefs.txt"); } }

		// Read from the data folder's file, again once the data folder is another.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && valuesFile == File) return values;
				values = new Dictionary<string, object>();
				valuesFile = File;
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string v = Unescape(p[2]);
						if (p[0] == "i") values[Unescape(p[1])] = int.Parse(v, CultureInfo.InvariantCulture);
						else values[Unescape(p[1])] = v;
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.dataFolder);
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			System.IO.File.WriteAllText(File, b.ToString());
		}
		public static IEnumerable<KeyValuePair<string, object>> All() { return new List<KeyValuePair<string, object>>(Values); }

		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public TextAsset(string text) { this.text = text; }
	}

	// Reads the files under Resources/ beside the program: Load("map/005") gives Resources/map/005.txt.
	public static class Resources
	{
		static readonly string folder = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Only .txt files load, as TextAsset, and any other type gives null, where Unity loads
		/// every asset kind.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
			if ((type == typeof(TextAsset) || type == typeof(Object)) && System.IO.File.Exists(file + ".txt"))
			{
				TextAsset t = new TextAsset(System.IO.File.ReadAllText(file + ".txt"));
				t.name = Path.GetFileName(path);
				return t;
			}
			return null;
		}
	}

	public enum RuntimePlatform { Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// The data folder: a setting (GAME_DATA), "data" unless set.
		public static string dataFolder { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data"); } }
		public static string persistentDataPath { get { string p = Path.Combine(dataFolder, "files"); Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return Path.Combine(dataFolder, "app"); } }
		/// <summary>
		/// This is always Android, and reachability is a settable field, where Unity reports the
		/// real device.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
		/// <summary>
		/// This does nothing, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { }
	}
}
