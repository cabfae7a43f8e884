// The scene table: what each Unity scene file held, in its plainest form — the objects the scripts find by name,
// their children and components, the prefabs, each button's target and message, arrays sized as the code indexes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "Title", Title },
		{ "TutorialScene", () => { } },
		{ "levelSelect", LevelSelect },
		{ "MainPlayScene", MainPlayScene },
	};

	public static void Build(string scene)
	{
		if (!table.ContainsKey(scene)) { Debug.LogError("no scene " + scene); return; }
		List<GameObject> before = new List<GameObject>(Engine.LiveObjects());
		table[scene]();
		foreach (GameObject g in new List<GameObject>(Engine.LiveObjects()))
			if (!before.Contains(g)) Fill(g, 0);
	}

	// Builders ------------------------------------------------------------------------------------------------

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, params Type[] components)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}
	public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
	{
		return Obj(name, parent, x, y, typeof(T)).GetComponent<T>();
	}
	// A panel: the host reports it while it is on screen.
	public static GameObject Panel(string name, GameObject parent = null, float x = 0, float y = 0, params Type[] components)
	{
		GameObject g = Obj(name, parent, x, y, components);
		g.AddComponent<UIPanel>();
		return g;
	}
	// A button: a sprite with a collider whose tap sends functionName to target.
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, x, y, typeof(UISprite), typeof(BoxCollider));
		Message(g, target, functionName);
		return g;
	}
	public static UIButtonMessage Message(GameObject button, GameObject target, string functionName)
	{
		UIButtonMessage m = button.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = functionName;
		return m;
	}
	public static UILabel Label(string name, GameObject parent, float x = 0, float y = 0) { return Add<UILabel>(name, parent, x, y); }
	public static UILabel[] Labels(GameObject parent, string prefix, int count)
	{
		UILabel[] l = new UILabel[count];
		for (int i = 0; i < count; i++) l[i] = Label(prefix + i, parent);
		return l;
	}
	public static T Script<T>(GameObject g) where T : Component { return g.GetComponent<T>() ?? g.AddComponent<T>(); }

	// Fonts by the scripts they draw: 0 Latin, Cyrillic and Vietnamese, 1 Japanese and Chinese, 2 Korean.
	static Font[] Fonts()
	{
		Font latin = new Font { name = "font_latin", ranges = new[] { 0x0000, 0x052F, 0x1E00, 0x1EFF, 0x2000, 0x206F } };
		Font cjk = new Font { name = "font_cjk", ranges = new[] { 0x0000, 0x007F, 0x3000, 0x30FF, 0x4E00, 0x9FFF, 0xFF00, 0xFFEF } };
		Font korean = new Font { name = "font_korean", ranges = new[] { 0x0000, 0x007F, 0x1100, 0x11FF, 0x3130, 0x318F, 0xAC00, 0xD7AF } };
		return new[] { latin, cjk, korean };
	}

	// The one generic rule: a public field of a game script that the table leaves unset gets what Unity's
	// serializer would hold — a new child named after the field with the field's component type, a blank asset,
	// an empty string, array or list.
	static readonly Assembly game = typeof(Title_Script).Assembly;
	static void Fill(GameObject g, int depth)
	{
		foreach (Component c in g.GetComponents<Component>())
		{
			if (c.GetType().Assembly != game) continue;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object && (UnityEngine.Object)f.GetValue(c) == null)) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (t == typeof(GameObject) && depth < 3) v = Obj(f.Name, g);
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && depth < 3)
				{
					GameObject child = Obj(f.Name, g, 0, 0, t);
					v = child.GetComponent(t);
					Fill(child, depth + 1);
				}
				else if (t == typeof(Texture) || t == typeof(Texture2D)) v = new Texture2D(2, 2) { name = f.Name };
				else if (t == typeof(AudioClip) || t == typeof(Font) || t == typeof(Material) || t == typeof(Sprite))
				{
					UnityEngine.Object a = (UnityEngine.Object)Activator.CreateInstance(t);
					a.name = f.Name;
					v = a;
				}
				if (v != null) f.SetValue(c, v);
			}
		}
	}

	static void LevelSelect() { }

	// Title ----------------------------------------------------------------------------------------------------

	static void Title()
	{
		GameObject title = Obj("Title");
		Title_Script ts = title.AddComponent<Title_Script>();
		ts.bg = Add<UISprite>("bg", title);
		ts.version = Label("version", title, 180, -380);

		GameObject am = Obj("AndroidManager");
		AndroidManager android = am.AddComponent<AndroidManager>();
		android.font = Fonts();
		android.googleAnalytics = am.AddComponent<GoogleAnalyticsV3>();

		Obj("soundSource", null, 0, 0, typeof(soundSource));
		Obj("GPGManager", null, 0, 0, typeof(GPGManager));
		Obj("Billing", null, 0, 0, typeof(Billing));

		ts.startBtnObj = Button("startBtn", title, title, "toStart", 0, -200);
		ts.startBtn = Label("Label", ts.startBtnObj);
		ts.langBtnObj = Button("langBtn", title, title, "viewCountryPanel", 0, -300);
		ts.startLang = Label("Label", ts.langBtnObj);
		ts.labels = new[] { ts.startBtn, ts.startLang };

		ts.countryPanel = Panel("countryPanel", title, 1000, 0);
		for (int i = 1; i <= 13; i++)
			Button("countryBtn_" + i.ToString("00"), ts.countryPanel, title, "changeCountry", -100 + 200 * ((i - 1) % 2), 300 - 70 * ((i - 1) / 2));
		Button("closeBtn", ts.countryPanel, title, "closeCountryPanel", 0, -200);
		ts.checkImg = Add<UISprite>("checkImg", ts.countryPanel).gameObject;

		GameObject quit = Panel("Panel_quit", title, 2000, 0, typeof(Panel_quit));
		Panel_quit pq = quit.GetComponent<Panel_quit>();
		ts.exitPanel = quit;
		pq.labels = Labels(quit, "label_", 3);
		pq.brickDownBtn = Button("brickDownBtn", quit, quit, "openBrickPage", 0, -300);
		Button("yesBtn", quit, quit, "exitGame", -100, -100);
		Button("noBtn", quit, quit, "closeExitPanel", 100, -100);
		Button("moreGamesBtn", quit, quit, "moreGames", 0, -200);
	}
}
