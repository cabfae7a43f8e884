// The example host: plays Unity's part for the game's scripts. It starts scene "Title", reads one command a line
// (from a script file or standard input), turns it into the player's taps, touches and keys, runs the frames and
// prints what the player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	static readonly Dictionary<string, string> settings = new Dictionary<string, string>
	{
		{ "--data", "GAME_DATA" }, { "--locale", "GAME_LOCALE" }, { "--name", "GAME_PLAYER_NAME" },
		{ "--id", "GAME_PLAYER_ID" }, { "--saves", "GAME_SAVES" }, { "--port", "GAME_BATTLE_PORT" }, { "--seed", "GAME_SEED" }
	};

	public static int Main(string[] args)
	{
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (settings.ContainsKey(args[i]) && i + 1 < args.Length) Environment.SetEnvironmentVariable(settings[args[i]], args[++i]);
			else if (args[i].StartsWith("--")) { Console.Error.WriteLine("usage: Player [--data DIR] [--locale ll_CC] [--name N] [--id ID] [--saves DIR] [--port P] [--seed N] [SCRIPT]"); return 2; }
			else script = args[i];
		}
		// The game runs in its data folder, so the folders it is given are made whole first.
		Environment.SetEnvironmentVariable("GAME_DATA", Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") ?? "data"));
		foreach (string folder in new[] { "GAME_SAVES", "GAME_RESOURCES" })
			if (Environment.GetEnvironmentVariable(folder) != null) Environment.SetEnvironmentVariable(folder, Path.GetFullPath(Environment.GetEnvironmentVariable(folder)));
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		TextReader input = script == null ? Console.In : new StreamReader(script);
		Host host = new Host();
		host.Start();
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			host.Command(line);
		}
		Console.WriteLine("[quit]");
		return 0;
	}
}

// Runs the frames and turns commands into input; reports scenes and panels as they change.
public class Host
{
	HashSet<string> shown = new HashSet<string>();
	bool loaded;

	public void Start()
	{
		// What the game writes by a relative path stays in the data folder, as an app's stays in its own.
		Directory.CreateDirectory(Application.dataFolder);
		Directory.SetCurrentDirectory(Application.dataFolder);
		Engine.sceneBuilder = Scenes.Build;
		Engine.sceneLoaded = level => { Console.WriteLine("[scene] " + level); loaded = true; };
		Engine.Load("Title");
		Frames(10);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Frame();
		// A scene loaded at the end of the last frame is first seen after its own first frame.
		while (loaded && !Engine.quitRequested) { loaded = false; Engine.Frame(); }
		Report();
	}

	public void Command(string line)
	{
		string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string arg = p.Length > 1 ? string.Join(" ", p.Skip(1)) : null;
		switch (p[0])
		{
			case "tap": Tap(arg); break;
			case "click":
				float x = float.Parse(p[1], CultureInfo.InvariantCulture), y = float.Parse(p[2], CultureInfo.InvariantCulture);
				Input.MouseDown(x, y); Frames(1);
				Input.MouseUp(x, y); Frames(1);
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, out key)) { Console.WriteLine("no key " + arg); return; }
				Input.KeyPress(key); Frames(1);
				break;
			case "drag": Drag(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "wait": Frames(Math.Max(1, (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.frameTime))); break;
			case "type":
				// Types into an input field: the label NAME takes the text that follows.
				GameObject field = p.Length > 1 ? GameObject.Find(p[1]) : null;
				if (field == null || field.GetComponent<UILabel>() == null) { Console.WriteLine("no field " + arg); return; }
				field.GetComponent<UILabel>().text = p.Length > 2 ? string.Join(" ", p.Skip(2)) : "";
				Frames(1);
				break;
			case "show": Show(arg); break;
			case "prefs":
				foreach (KeyValuePair<string, object> kv in PlayerPrefs.All().OrderBy(k => k.Key, StringComparer.Ordinal)) Console.WriteLine(kv.Key + " = " + kv.Value);
				break;
			case "dialog":
				if (AndroidPopUpBase.open == null) { Console.WriteLine("no dialog open"); return; }
				AndroidPopUpBase.open.Answer(arg == "yes"); Frames(1);
				break;
			case "background":
				Engine.SendToAll("OnApplicationPause", true); Engine.SendToAll("OnApplicationFocus", false); Frames(1);
				break;
			case "foreground":
				Engine.SendToAll("OnApplicationPause", false); Engine.SendToAll("OnApplicationFocus", true); Frames(1);
				break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	void Tap(string name)
	{
		// A finger reaches only a button on screen whose collider and widget are switched on.
		GameObject go = name == null ? null : Engine.LiveObjects().FirstOrDefault(g => Named(g, name) && Reachable(g));
		if (go == null) { Console.WriteLine("no button " + name); return; }
		// The finger is where the button is: its UI position (768 x 1280, the screen's height) in pixels.
		Vector3 at = UIPosition(go);
		Input.MouseMove(Screen.width / 2f + at.x * Screen.height / 1280f, Screen.height / 2f + at.y * Screen.height / 1280f);
		// NGUI hands the tap on during a frame, so what it destroys is gone when the next frame starts.
		bool took = false;
		Engine.Frame(() => { foreach (UIButtonMessage b in go.GetComponents<UIButtonMessage>()) took |= b.Tap(); });
		if (!took) Console.WriteLine("button " + name + " does not answer");
		Frames(1);
	}

	// A finger on the scene's scroll view moves dy pixels up (negative: down), a frame later it lifts.
	void Drag(float dy)
	{
		UIScrollView view = Engine.LiveObjects().Select(g => g.GetComponent<UIScrollView>()).FirstOrDefault(v => v != null && v.gameObject.activeInHierarchy);
		if (view == null) { Console.WriteLine("nothing to drag"); return; }
		Engine.Frame(() => view.Drag(dy * 1280f / Screen.height));
		Engine.Frame(view.Release);
		Frames(1);
	}

	// A button is reachable while it is active, its collider and widget are switched on and the widget overlaps the
	// screen of the 768 x 1280 UI (a dimming overlay reaches past its centre).
	static bool Reachable(GameObject g)
	{
		Collider collider = g.GetComponent<Collider>();
		UIWidget widget = g.GetComponent<UIWidget>();
		if (g.GetComponent<UIButtonMessage>() == null || !g.activeInHierarchy || collider != null && !collider.enabled || widget != null && !widget.enabled) return false;
		Vector3 at = UIPosition(g);
		return Math.Abs(at.x) < 640f * Screen.width / Screen.height + (widget == null ? 0 : widget.width / 2f) && Math.Abs(at.y) < 640f + (widget == null ? 0 : widget.height / 2f);
	}

	// Whether the object's name, and its parents' for an "a/b" path, are the ones asked for.
	static bool Named(GameObject g, string name)
	{
		string[] parts = name.Split('/');
		Transform t = g.transform;
		for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != parts[i]) return false;
		return true;
	}

	// A panel is on screen while it is active and not parked outside the screen.
	static bool OnScreen(GameObject g)
	{
		if (!g.activeInHierarchy) return false;
		Vector3 p = UIPosition(g);
		return Math.Abs(p.x) < Screen.width && Math.Abs(p.y) < Screen.height;
	}
	static Vector3 UIPosition(GameObject g)
	{
		Vector3 p = Vector3.zero;
		for (Transform t = g.transform; t != null; t = t.parent) p += t.localPosition;
		return p;
	}
	static IEnumerable<GameObject> Panels()
	{
		return Engine.LiveObjects().Where(g => g.GetComponent<UIPanel>() != null && OnScreen(g));
	}

	void Report()
	{
		HashSet<string> now = new HashSet<string>(Panels().Select(g => g.name));
		foreach (string n in shown.Except(now).OrderBy(n => n, StringComparer.Ordinal)) Console.WriteLine("[panel] - " + n);
		foreach (string n in now.Except(shown).OrderBy(n => n, StringComparer.Ordinal)) Console.WriteLine("[panel] + " + n);
		shown = now;
	}

	void Show(string name)
	{
		if (name == null)
		{
			foreach (string n in shown.OrderBy(n => n, StringComparer.Ordinal)) Console.WriteLine("panel " + n);
			return;
		}
		GameObject go = GameObject.Find(name) ?? Engine.LiveObjects().FirstOrDefault(g => g.name == name);
		if (go == null) { Console.WriteLine("nothing named " + name); return; }
		Print(go.transform, "");
	}

	static void Print(Transform t, string indent)
	{
		GameObject g = t.gameObject;
		UIWidget widget = g.GetComponent<UIWidget>();
		string line = indent + g.name + (g.activeSelf ? "" : " (inactive)") + (widget == null || widget.enabled ? "" : " (hidden)") + " at " + t.localPosition.x.ToString("0.#", CultureInfo.InvariantCulture) + "," + t.localPosition.y.ToString("0.#", CultureInfo.InvariantCulture);
		UILabel label = g.GetComponent<UILabel>();
		if (label != null) line += " text \"" + label.text + "\"";
		UISprite sprite = g.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line += " sprite " + sprite.spriteName;
		Animation anim = g.GetComponent<Animation>();
		if (anim != null && anim.lastPlayed != null) line += " played " + anim.lastPlayed;
		foreach (AudioSource a in g.GetComponents<AudioSource>()) line += " audio " + (a.clip == null ? "none" : a.clip.name + " " + a.volume.ToString("0.#", CultureInfo.InvariantCulture)) + (a.loop ? " loop" : "") + (a.isPlaying ? " playing" : a.isPaused ? " paused" : "");
		Console.WriteLine(line);
		foreach (Transform c in t) Print(c, indent + "  ");
	}
}
