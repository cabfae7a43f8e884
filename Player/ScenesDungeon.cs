// The scene table's Dungeon: DungeonManager on "MenuManager", its fifteen stage buttons, the stage and boss popups,
// the key chest (Panel_dungeonKey) and the HUD and popups it shares with levelSelect.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void Dungeon()
	{
		GameObject root = Obj("UI Root");
		TopBar(root);
		Panel("Panel_loading", root, 0, 0, typeof(Panel_loading));

		// The key chest comes before the manager: its Start parks it before DungeonManager's Start may open it.
		GameObject key = Panel("Panel_dungeonKey", root, -2000, 1500, typeof(Panel_dungeonKey));
		Panel_dungeonKey k = key.GetComponent<Panel_dungeonKey>();
		k.totalKey = Label("totalKey", key, 0, 150);
		k.keyGuage = Add<UISprite>("keyGuage", key, -150, 100);
		k.openBtn = Button("openBtn", key, key, "getkeyItem", 0, -250).GetComponent<UISprite>();
		k.treature = Obj("treature", key, 0, 0, typeof(Animation));
		k.eff = Obj("eff", key, 0, 0, typeof(Animation));
		k.getItem = Obj("getItem", key, 0, 0, typeof(UISprite));
		Button("closeBtn", key, key, "close", 200, 300);

		GameObject mm = Obj("MenuManager", root);
		DungeonManager m = mm.AddComponent<DungeonManager>();
		m.keyShopPanel = key;
		m.scrollMap = Add<UIScrollView>("scrollMap", root);
		m.spring = m.scrollMap.gameObject.AddComponent<SpringPanel>();
		m.spring.enabled = false;
		m.map = Obj("map", m.scrollMap.gameObject);
		m.btns = Obj("btns", m.map).transform;
		for (int i = 1; i <= 15; i++)
			Message(Obj("singleBtn" + i, m.btns.gameObject, i % 2 == 0 ? 120 : -120, -400 + 110 * (i - 1), typeof(UISprite), typeof(BoxCollider), typeof(Animation)), null, "singleGame");
		Marker(m, m.map, mm);

		// The HUD buttons checkSize finds by name, and the way back to the stage map.
		GameObject hud = Obj("hud", root);
		Button("shopBtn", hud, mm, "openItemShop", -200, -520);
		Button("battleBtn", hud, mm, "gotoBattle", 200, -520);
		Button("keyShopBtn", hud, mm, "openKeyShop", 200, 150);
		Button("optionMenuBtn", hud, mm, "optionClick", -353, -603);
		Button("catBtn", hud, mm, "openLevelUp", 0, -520);
		Button("dungeonBtn", hud, mm, "openDongeon", 200, -420);
		Button("mapToolBtn", hud, mm, "openMapTool", 0, 250);
		m.totalKey = Label("totalKey", hud, 200, 120);
		m.catLevelTxt = Label("catLevel", hud, 0, -550);
		m.velrovo = Obj("velrovo", hud, 0, 0, typeof(UISprite), typeof(velrovoMoreGames)).GetComponent<UISprite>();

		OptionRing(m, hud, mm);

		// The stage popup, and the boss popup with its three difficulties (the digit its name starts with).
		m.selectStagePanel = StagePopup("Panel_stageSelect", root);
		m.selectBossPanel = StagePopup("Panel_bossSelect", root);
		m.diffy_1 = Button("1_diffy", m.selectBossPanel, mm, "bossSelect", -150, -80).GetComponent<UISprite>();
		m.diffy_2 = Button("2_diffy", m.selectBossPanel, mm, "bossSelect", 0, -80).GetComponent<UISprite>();
		m.diffy_3 = Button("3_diffy", m.selectBossPanel, mm, "bossSelect", 150, -80).GetComponent<UISprite>();

		m.shopPanel = ShopPanel(root);
		m.levelUpPanel = LevelUpPanel(root);
		m.optionPanel = OptionPanel(root);
		m.savePanel = SavePanel(root);

		m.exitPanel = QuitPanel(root);
	}
}
