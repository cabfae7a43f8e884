// The scene table: what each Unity scene file held, in its plainest form — the objects the scripts find by name,
// their children and components, the prefabs, each button's target and message, arrays sized as the code indexes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Build looks scenes up by the exact string passed to it, case included, so each key must
	/// match the name a script or the host passes to Engine.Load; the Host starts with "Title".
	/// </summary>
	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "Title", Title },
		{ "TutorialScene", TutorialScene },
		{ "levelSelect", LevelSelect },
		{ "MainPlayScene", MainPlayScene },
		{ "multyPlayScene", MultyPlayScene },
		{ "mapTool", MapTool },
		{ "Dungeon", Dungeon },
	};

	/// <summary>
	/// Runs as Engine.sceneBuilder. It builds the scene first and fills the unset fields
	/// afterwards, so a field a builder assigns is kept and only the fields still null get
	/// defaults.
	/// </summary>
	public static void Build(string scene)
	{
		// An unknown scene logs an error and adds nothing, so the previous objects stay as they
		// were.
		if (!table.ContainsKey(scene)) { Debug.LogError("no scene " + scene); return; }
		// A snapshot of the objects alive before the builder runs; any object not in it counts as
		// new.
		List<GameObject> before = new List<GameObject>(Engine.LiveObjects());
		table[scene]();
		// The live objects are copied before the loop because Fill creates child objects while it
		// runs. Children made during this pass are not visited here; Element fills the ones it
		// creates itself.
		foreach (GameObject g in new List<GameObject>(Engine.LiveObjects()))
			if (!before.Contains(g)) Fill(g, 0);
	}

	// Builders ------------------------------------------------------------------------------------------------

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, params Type[] components)
	{
		GameObject g = new GameObject(name);
		// The parent is set without keeping the world position, so x and y below are offsets from
		// the parent. The host sums these offsets up the chain to place a button or panel.
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}
	public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
	{
		// Returns the component of type T found on the new object.
		return Obj(name, parent, x, y, typeof(T)).GetComponent<T>();
	}
	// A panel: the host reports it while it is on screen.
	public static GameObject Panel(string name, GameObject parent = null, float x = 0, float y = 0, params Type[] components)
	{
		GameObject g = Obj(name, parent, x, y, components);
		// UIPanel is what Host.Panels looks for. Such an object is listed while it is active and
		// its summed position lies within the screen size, so panels parked at x 2000 or more
		// appear only once a script moves them in.
		g.AddComponent<UIPanel>();
		// Script adds an Animation only if the listed components did not already include one.
		Script<Animation>(g);
		return g;
	}
	// A button: a sprite with a collider whose tap sends functionName to target.
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, x, y, typeof(UISprite), typeof(BoxCollider), typeof(Animation));
		// The target is stored as given. The stage button, the map cells and the friend icon pass
		// null here.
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
		// Labels are numbered from 0: a count of 7 gives label_0 to label_6, the highest index the
		// scripts read.
		for (int i = 0; i < count; i++) l[i] = Label(prefix + i, parent);
		return l;
	}
	/// <summary>
	/// Adds the component only when the object lacks one, so calling it twice leaves a single
	/// component.
	/// </summary>
	public static T Script<T>(GameObject g) where T : Component { return g.GetComponent<T>() ?? g.AddComponent<T>(); }
	// A prefab: kept out of the scene, copied by Instantiate.
	public static GameObject Prefab(GameObject g)
	{
		Engine.MakePrefab(g);
		// Fill is called here because Build's pass only walks live objects. It fills the
		// components on g itself, not those on its children.
		Fill(g, 0);
		return g;
	}

	// Fonts by the scripts they draw: 0 Latin, Cyrillic and Vietnamese, 1 Japanese and Chinese, 2 Korean.
	static Font[] Fonts()
	{
		// Each font lists its ranges as start and end pairs, so every array has an even length.
		// The array order gives the indices 0, 1 and 2 that the comment above names, matching the
		// size 3 set for AndroidManager.font.
		Font latin = new Font { name = "font_latin", ranges = new[] { 0x0000, 0x052F, 0x1E00, 0x1EFF, 0x2000, 0x206F } };
		Font cjk = new Font { name = "font_cjk", ranges = new[] { 0x0000, 0x007F, 0x3000, 0x30FF, 0x4E00, 0x9FFF, 0xFF00, 0xFFEF } };
		Font korean = new Font { name = "font_korean", ranges = new[] { 0x0000, 0x007F, 0x1100, 0x11FF, 0x3130, 0x318F, 0xAC00, 0xD7AF } };
		return new[] { latin, cjk, korean };
	}

	// The one generic rule: a public field of a game script that the table leaves unset gets what Unity's
	// serializer would hold — a new child named after the field with the field's component type, a blank asset,
	// an empty string, array or list.
	static readonly Assembly game = typeof(Title_Script).Assembly;
	// Arrays as long as the scripts index them (the highest index their code reads, plus one).
	static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
	{
		{ "AndroidManager.font", 3 }, { "MenuManager.optionMenus", 5 }, { "DungeonManager.optionMenus", 5 },
		{ "MenuManager.texture", 23 }, { "DungeonManager.texture", 23 },
		{ "MultyManager.labels", 3 }, { "Panel_LevelUp.labels", 4 }, { "Panel_Lose.labels", 5 }, { "Panel_Pause.labels", 14 },
		{ "Panel_Review.labels", 3 }, { "Panel_Roullet.labels", 2 }, { "Panel_UI.gold_labels", 7 }, { "Panel_UI.complete_labels", 2 },
		{ "Panel_UI.notEnough_labels", 3 }, { "Panel_Win.shareItem", 5 }, { "Panel_Win.labels", 3 }, { "Panel_buyHeart.labels", 4 },
		{ "Panel_buyItem.labels", 2 }, { "Panel_dungeonKey.labels", 2 }, { "Panel_help.labels", 4 }, { "Panel_keyShop.labels", 1 },
		{ "Panel_option.labels", 8 }, { "Panel_reward.labels", 1 }, { "Panel_stageSelect.labels", 3 },
		{ "Panel_tutorial.sprites", 3 }, { "Cat_Animation.tails", 11 }, { "Panel_Book.pages", 6 },
		{ "Panel_help.helpPage", 4 },
		{ "RTMManager.ranIcons", 23 },
	};
	/// <summary>
	/// Fill defaults the public instance fields of the scripts on g, going one component at a time.
	/// </summary>
	static void Fill(GameObject g, int depth)
	{
		foreach (Component c in g.GetComponents<Component>())
		{
			// Engine and NGUI components are skipped; only scripts from the game's assembly are
			// filled.
			if (c.GetType().Assembly != game) continue;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Readonly fields are skipped, and so is any field already holding a live value. A
				// Unity object that compares equal to null counts as unset. Value-type fields box
				// to a non-null value, so they are never changed.
				if (f.IsInitOnly || f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object && (UnityEngine.Object)f.GetValue(c) == null)) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray)
				{
					int n;
					// The key is the type name, a dot and the field name. If it is missing, n
					// stays 0 and the array is empty. For example, Panel_Pause.labels gets 14
					// elements, labels_0 to labels_13, each built by Element under g.
					sizes.TryGetValue(c.GetType().Name + "." + f.Name, out n);
					Array a = Array.CreateInstance(t.GetElementType(), n);
					for (int i = 0; i < n; i++) a.SetValue(Element(t.GetElementType(), f.Name + "_" + i, g, depth), i);
					v = a;
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else v = Element(t, f.Name, g, depth);
				// A null result leaves the field as it was.
				if (v != null) f.SetValue(c, v);
			}
		}
	}
	/// <summary>
	/// Element makes one value for a field or array slot and returns null for any type it does not
	/// know.
	/// </summary>
	static object Element(Type t, string name, GameObject g, int depth)
	{
		// A GameObject field gets an empty child of g named after the field.
		if (t == typeof(GameObject) && depth < 3) return Obj(name, g);
		// The depth limit stops chains of scripts that refer to one another. Fill(g, 0) creates a
		// child filled at depth 1, its own field child is filled at 2, and the next at 3; below
		// that, objects and components are no longer created.
		if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && depth < 3)
		{
			GameObject child = Obj(name, g, 0, 0, t);
			Fill(child, depth + 1);
			return child.GetComponent(t);
		}
		// Texture and Texture2D fields both receive a 2 x 2 Texture2D.
		if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
		if (t == typeof(AudioClip) || t == typeof(Font) || t == typeof(Material) || t == typeof(Sprite))
		{
			// These asset types are built with Activator, so each needs a public parameterless
			// constructor.
			UnityEngine.Object a = (UnityEngine.Object)Activator.CreateInstance(t);
			a.name = name;
			return a;
		}
		return null;
	}

	// levelSelect ----------------------------------------------------------------------------------------------

	// The top bar and the shop popups every menu and play scene shares; Panel_UI's Start sets Vars.UI.
	static Panel_UI TopBar(GameObject root)
	{
		// Panel_UI itself has no UIPanel, so the host never lists it; only its popups are listed.
		GameObject ui = Obj("Panel_UI", root);
		Panel_UI p = ui.AddComponent<Panel_UI>();
		p.topPanel = Obj("topPanel", ui, 0, 370);
		p.gold = Label("gold", p.topPanel, -50, 0);
		p.heart = Label("heart", p.topPanel, -180, 0);
		p.skull = Label("skull", p.topPanel, 80, 0);
		p.heartTime = Label("heartTime", p.topPanel, -180, -30);
		p.label = Label("log", ui, 0, -380);
		// The top bar's buttons all send their messages to Panel_UI.
		p.heartBtn = Button("heartBtn", p.topPanel, ui, "buyHeartClick", -180, 0);
		p.goldBtn = Button("goldBtn", p.topPanel, ui, "buyGoldClick", -50, 0);
		p.popup_bg = Add<UISprite>("popup_bg", ui).gameObject;

		p.goldPanel = Panel("Panel_gold", ui, 2000, 0);
		p.gold_labels = Labels(p.goldPanel, "label_", 7);
		// Six buttons share the message buyGold and differ only by name, buyGold1 to buyGold6.
		// Their y runs from 160 down to -290 in steps of 90.
		for (int i = 1; i <= 6; i++) Button("buyGold" + i, p.goldPanel, ui, "buyGold", 0, 250 - 90 * i);
		// Several popups have a child named closeBtn. A tap on the bare name takes the first
		// reachable one, while a path such as Panel_gold/closeBtn picks one popup.
		Button("closeBtn", p.goldPanel, ui, "closeGoldPanel", 200, 300);

		p.notEnoughGoldPanel = Panel("Panel_notEnoughGold", ui, 3000, 0);
		p.notEnough_labels = Labels(p.notEnoughGoldPanel, "label_", 3);
		Button("buyGoldBtn", p.notEnoughGoldPanel, ui, "buyGoldPanel", 0, -100);
		Button("closeBtn", p.notEnoughGoldPanel, ui, "closeNotEnoughGoldPanel", 200, 150);

		p.heartPanel = Panel("Panel_buyHeart", ui, 4000, 0, typeof(Panel_buyHeart));
		Panel_buyHeart h = p.heartPanel.GetComponent<Panel_buyHeart>();
		h.obj = Obj("shop", p.heartPanel);
		h.heartFill = Button("heartFill", h.obj, ui, "fillHeart", 0, -100);
		h.maxPlus = Button("maxPlus", h.obj, ui, "buyMaxHeart", 0, -214);
		Button("closeBtn", p.heartPanel, ui, "closeHeartPanel", 200, 250);

		p.buyCompletePanel = Panel("Panel_buyComplete", ui, 5000, 0);
		p.complete_labels = Labels(p.buyCompletePanel, "label_", 2);
		Button("okBtn", p.buyCompletePanel, ui, "closeCompletePanel", 0, -100);
		p.buyingePanel = Panel("Panel_buying", ui, 2000, 1500);
		return p;
	}

	static void LevelSelect()
	{
		GameObject root = Obj("UI Root");
		Panel_UI ui = TopBar(root);
		// The loading panel sits at 0,0, so it is listed as soon as it is active.
		Panel("Panel_loading", root, 0, 0, typeof(Panel_loading));

		GameObject mm = Obj("MenuManager", root);
		MenuManager m = mm.AddComponent<MenuManager>();
		m.scrollMap = Add<UIScrollView>("scrollMap", root);
		m.spring = m.scrollMap.gameObject.AddComponent<SpringPanel>();
		// The spring starts switched off.
		m.spring.enabled = false;
		// The map's y 0 is the screen's bottom edge, as MenuManager counts what is in view.
		m.map = Obj("map", m.scrollMap.gameObject, 0, -640);
		m.btns = Obj("btns", m.map).transform;
		Marker(m, m.map, mm);

		// Built with no parent and no target, then turned into the prefab the menu copies. Its
		// UIDragScrollView is listed along with the button parts.
		GameObject stageBtn = Obj("stageBtn", null, 0, 0, typeof(UISprite), typeof(BoxCollider), typeof(UIDragScrollView), typeof(Animation));
		Message(stageBtn, null, "singleGame");
		m.stageBtnPref = Prefab(stageBtn);

		// The HUD buttons checkSize finds by name.
		GameObject hud = Obj("hud", root);
		Button("shopBtn", hud, mm, "openItemShop", -200, -520);
		Button("battleBtn", hud, mm, "gotoBattle", 200, -520);
		Button("roulletBtn", hud, mm, "openRoullet", -200, 250);
		Button("dungeonBtn", hud, mm, "openDongeon", 200, -420);
		TextureButton("freeGold", hud, null, "open", 200, 250);
		Button("StarCollection", hud, mm, "openBook", -200, 150);
		Button("keyShopBtn", hud, mm, "openKeyShop", 200, 150);
		Button("optionMenuBtn", hud, mm, "optionClick", -353, -603);
		Button("catBtn", hud, mm, "openLevelUp", 0, -520);
		Button("mapToolBtn", hud, mm, "openMapTool", 0, 250);
		// Reachable's limit on x is 640 times the screen's width over its height, plus half the
		// widget width. On a 720 x 1280 screen that is 360 plus half the width, so at x 620 this
		// button is reachable only if its widget is wider than 520.
		m.rewardBtn = Button("rewardBtn", hud, mm, "openReward", 620, 315);
		m.collection_totalStar = Label("totalStar", hud, -200, 120);
		m.catLevelTxt = Label("catLevel", hud, 0, -550);
		m.totalKey = Label("totalKey", hud, 200, 120);
		m.dungeonLeftTime = Label("dungeonLeftTime", hud, 200, -450);
		m.velrovo = Obj("velrovo", hud, 0, 0, typeof(UISprite), typeof(velrovoMoreGames)).GetComponent<UISprite>();

		// The option ring: option, more games, sign-in, leaderboard, achievements, and the cloud save.
		OptionRing(m, hud, mm);

		// The popups MenuManager parks.
		m.selectStagePanel = StagePopup("Panel_stageSelect", root);

		LevelSelectPanels(root, hud, m);
		m.savePanel = SavePanel(root);
		LevelSelectGooglePlay(m, root);

		m.exitPanel = QuitPanel(root);
	}

	// The marker on the current stage (with the player's name, frame and picture) of levelSelect and the Dungeon.
	static void Marker(dynamic m, GameObject map, GameObject mm)
	{
		// m is dynamic so that MenuManager and DungeonManager share this code. Their member names
		// are resolved at run time, and a member a manager lacks throws when the scene is built.
		UISprite point = Add<UISprite>("curPoint", map);
		Label("name", point.gameObject, 0, 40);
		Add<UISprite>("frame", point.gameObject);
		Add<UITexture>("Texture", point.gameObject);
		m.curPoint = point;
		m.curPointAni = Obj("curPointAni", map, 0, 0, typeof(UISprite), typeof(Animation)).GetComponent<UISprite>();
		// The atlas and the label go on the manager's own object, not on the map.
		m.atlas = Add<UIAtlas>("atlas", mm);
		m.label = Label("label", mm);
	}

	// The option ring of levelSelect and the Dungeon (for their manager m): option, more games, sign-in, leaderboard,
	// achievements, and the cloud save.
	static void OptionRing(dynamic m, GameObject hud, GameObject mm)
	{
		// The ring sits at the same spot as optionMenuBtn.
		GameObject ring = Obj("Btns", hud, -353, -603, typeof(Animation));
		m.Btns = ring;
		m.BtnsBg = Obj("BtnsBg", hud, -353, -603, typeof(UISprite), typeof(Animation));
		// Five buttons, matching the array size of 5 listed for both managers. All sit at the
		// ring's origin.
		m.optionMenus = new[]
		{
			Button("optionBtn", ring, mm, "openOption"), Button("moreGamesBtn", ring, mm, "moreGames"),
			Button("googlePlayBtn", ring, mm, "googlePlay"), Button("leaderBoardBtn", ring, mm, "leaderBoard"),
			Button("achievementBtn", ring, mm, "achivement"),
		};
		m.cloudBtn = Button("cloudBtn", ring, mm, "cloudSaveOpen", 0, 120);
	}

	// The exit dialog of the title and the menu scenes, parked at x.
	static GameObject QuitPanel(GameObject root, float x = 5000)
	{
		// The default x of 5000 parks the panel; Title passes 2000.
		GameObject quit = Panel("Panel_quit", root, x, 0, typeof(Panel_quit));
		Panel_quit pq = quit.GetComponent<Panel_quit>();
		pq.labels = Labels(quit, "label_", 3);
		// The quit panel's buttons send their messages to the panel itself.
		pq.brickDownBtn = Button("brickDownBtn", quit, quit, "openBrickPage", 0, -300);
		Button("yesBtn", quit, quit, "exitGame", -100, -100);
		Button("noBtn", quit, quit, "closeExitPanel", 100, -100);
		Button("moreGamesBtn", quit, quit, "moreGames", 0, -200);
		return quit;
	}

	// Title ----------------------------------------------------------------------------------------------------

	static void Title()
	{
		GameObject title = Obj("Title");
		Title_Script ts = title.AddComponent<Title_Script>();
		ts.bg = Add<UISprite>("bg", title);
		ts.version = Label("version", title, 180, -380);

		GameObject am = Obj("AndroidManager");
		AndroidManager android = am.AddComponent<AndroidManager>();
		// The three fonts are given directly, so Fill leaves AndroidManager.font as set.
		android.font = Fonts();
		android.googleAnalytics = am.AddComponent<GoogleAnalyticsV3>();

		Obj("soundSource", null, 0, 0, typeof(soundSource));
		Obj("GPGManager", null, 0, 0, typeof(GPGManager));
		Obj("Billing", null, 0, 0, typeof(Billing));

		ts.startBtnObj = Button("startBtn", title, title, "toStart", 0, -200);
		// Both buttons have a child called Label, so a type command needs the path startBtn/Label
		// or langBtn/Label.
		ts.startBtn = Label("Label", ts.startBtnObj);
		ts.langBtnObj = Button("langBtn", title, title, "viewCountryPanel", 0, -300);
		ts.startLang = Label("Label", ts.langBtnObj);
		ts.labels = new[] { ts.startBtn, ts.startLang };

		ts.countryPanel = Panel("countryPanel", title, 1000, 0);
		// Thirteen buttons, countryBtn_01 to countryBtn_13, are laid out in two columns: odd i at
		// x -100 and even i at x 100. y drops 70 per row, so i = 13 lands at -100, -120.
		for (int i = 1; i <= 13; i++)
			Button("countryBtn_" + i.ToString("00"), ts.countryPanel, title, "changeCountry", -100 + 200 * ((i - 1) % 2), 300 - 70 * ((i - 1) / 2));
		Button("closeBtn", ts.countryPanel, title, "closeCountryPanel", 0, -200);
		ts.checkImg = Add<UISprite>("checkImg", ts.countryPanel).gameObject;

		// Here the quit panel hangs under Title rather than under a UI Root.
		ts.exitPanel = QuitPanel(title, 2000);
	}
}
