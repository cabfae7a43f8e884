// levelSelect's popups that MenuManager parks off screen: the shops, the cat's level-up, the roulette, the book,
// the rewards, the key shop, the options with help and synopsis, and the free gold offer; the stage popup, the shop,
// the cat and the options serve the Dungeon too.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// A tappable picture: a UITexture with a BoxCollider for the finger to hit, and Message
	/// routing its tap to functionName on target.
	/// </summary>
	static GameObject TextureButton(string name, GameObject parent, GameObject target, string functionName, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, x, y, typeof(UITexture), typeof(BoxCollider));
		Message(g, target, functionName);
		return g;
	}

	/// <summary>
	/// hud must already hold children named StarCollection and freeGold, and freeGold needs a
	/// UITexture. FindChild returns null for a missing child, and the .gameObject read on it would
	/// then throw.
	/// </summary>
	static void LevelSelectPanels(GameObject root, GameObject hud, MenuManager m)
	{
		m.shopPanel = ShopPanel(root);
		m.levelUpPanel = LevelUpPanel(root);

		// The daily roulette: spin, stop, and the sector under the pointer is the prize.
		m.roulletPanel = Panel("Panel_Roullet", root, 0, -1500, typeof(Panel_Roullet));
		Panel_Roullet r = m.roulletPanel.GetComponent<Panel_Roullet>();
		r.bg = Add<UISprite>("bg", m.roulletPanel);
		r.itemImg = Obj("itemImg", m.roulletPanel, 0, 0, typeof(UISprite), typeof(TweenScale)).GetComponent<UISprite>();
		// The scale tween is switched off at build, so the prize image keeps still until something
		// enables it.
		r.itemImg.GetComponent<TweenScale>().enabled = false;
		r.itemTxt = Label("itemTxt", m.roulletPanel, 0, -60);
		r.eff = Obj("eff", m.roulletPanel, 0, 0, typeof(UISprite));
		r.btn = Button("btn", m.roulletPanel, m.roulletPanel, "btnClick", 0, -300);
		r.btnTxt = Label("Label", r.btn);
		// r.labels groups the button's own label with the script label at the top of the wheel.
		r.labels = new[] { r.btnTxt, Label("script", m.roulletPanel, 0, 300) };
		r.exitBtn = Button("exitBtn", m.roulletPanel, m.roulletPanel, "close", 220, 350);

		// The star book: nine slots a page, six pages; its "new" mark sits on the map's book button.
		m.bookPanel = Panel("Panel_Book", root, -1200, 0, typeof(Panel_Book));
		Panel_Book b = m.bookPanel.GetComponent<Panel_Book>();
		b.objPanel = Obj("objPanel", m.bookPanel);
		b.collections = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			// Slots form three columns and three rows 150 apart: i % 3 picks the column and i / 3
			// the row. So collection_0 sits at (-150,150), collection_4 at (0,0) and collection_8
			// at (150,-150). The children of every slot share their names, so only the slot's name
			// tells them apart.
			b.collections[i] = Obj("collection_" + i, b.objPanel, -150 + 150 * (i % 3), 150 - 150 * (i / 3), typeof(UISprite));
			Label("Label_starCount", b.collections[i]); Add<UISprite>("Sprite_img", b.collections[i]); Label("Label_itemCount", b.collections[i]); Add<UISprite>("hasNew", b.collections[i]);
		}
		// The new mark is a child of the HUD's StarCollection button, not of the book. Its place
		// therefore follows that button, wherever the book panel is parked.
		b.newImg = Add<UISprite>("newImg", hud.transform.FindChild("StarCollection").gameObject, 30, 30).gameObject;
		b.pageLabel = Label("pageLabel", m.bookPanel, 0, -300);
		b.nextBtn = Button("nextBtn", m.bookPanel, m.bookPanel, "nextPage", 200, -300);
		b.prevBtn = Button("prevBtn", m.bookPanel, m.bookPanel, "prevPage", -200, -300);
		Button("closeBtn", m.bookPanel, m.bookPanel, "close", 220, 350);
		b.getPanel = Obj("getPanel", m.bookPanel);
		b.getImg = Add<UISprite>("getImg", b.getPanel);
		b.getCount = Label("getCount", b.getPanel, 0, -50);
		b.starCountTxt = Label("starCountTxt", b.getPanel, 0, 100);
		Button("okBtn", b.getPanel, m.bookPanel, "nextGet", 0, -150);

		// The rewards of completed achievements: one row each, a tap on a row takes it.
		m.rewardPanel = Panel("Panel_reward", root, 1000, 1500, typeof(Panel_reward));
		Panel_reward rw = m.rewardPanel.GetComponent<Panel_reward>();
		// The spring starts disabled. The grid under it stacks the reward rows downward, 100
		// apart.
		rw.scroll = Add<SpringPanel>("scroll", m.rewardPanel);
		rw.scroll.enabled = false;
		rw.grid = Add<UIGrid>("grid", rw.scroll.gameObject);
		rw.grid.arrangement = UIGrid.Arrangement.Vertical;
		rw.grid.cellHeight = 100;
		GameObject row = Obj("list", null, 0, 0, typeof(UISprite), typeof(BoxCollider), typeof(RewardList));
		// A row's tap goes to getItem on the row's own RewardList, not to Panel_reward.
		Message(row, row, "getItem");
		Add<UISprite>("img", row, -150, 0); Label("itemCount", row, -150, -30); Label("name", row, 0, 15); Label("script", row, 0, -15);
		rw.listPrefab = Prefab(row);
		Button("closeBtn", m.rewardPanel, m.rewardPanel, "close", 220, 350);

		// The key shop: three boxes; a key opens one for a random prize.
		m.keyShopPanel = Panel("Panel_keyShop", root, -2000, 1500, typeof(Panel_keyShop));
		Panel_keyShop ks = m.keyShopPanel.GetComponent<Panel_keyShop>();
		ks.btn_1 = Button("btn_1", m.keyShopPanel, m.keyShopPanel, "buyItem", -150, 0).GetComponent<UISprite>();
		ks.btn_2 = Button("btn_2", m.keyShopPanel, m.keyShopPanel, "buyItem", 0, 0).GetComponent<UISprite>();
		ks.btn_3 = Button("btn_3", m.keyShopPanel, m.keyShopPanel, "buyItem", 150, 0).GetComponent<UISprite>();
		ks.keyCountObj = Obj("keyCountObj", m.keyShopPanel, 0, 250, typeof(Animation));
		ks.keyCount = Label("keyCount", ks.keyCountObj);
		// The prize sprite starts at x 1000 inside the key shop, away from the three boxes at y 0.
		ks.getItem = Obj("getItem", m.keyShopPanel, 1000, 50, typeof(UISprite), typeof(Animation)).GetComponent<UISprite>();
		ks.eff = Obj("eff", m.keyShopPanel, 0, 0, typeof(UITexture), typeof(changeEffect)).GetComponent<UITexture>();
		// changeEffect is given two 2 x 2 textures that carry only the names keyShopEff_1 and
		// keyShopEff_2.
		ks.eff.GetComponent<changeEffect>().tex = new List<Texture2D> { new Texture2D(2, 2) { name = "keyShopEff_1" }, new Texture2D(2, 2) { name = "keyShopEff_2" } };
		ks.eff_1 = Obj("eff_1", m.keyShopPanel, 0, 0, typeof(Animation));
		ks.eff_2 = Obj("eff_2", m.keyShopPanel, 0, 0, typeof(Animation));
		ks.eff_3 = Obj("eff_3", m.keyShopPanel, 0, 0, typeof(Animation));
		ks.eff_4 = Obj("eff_4", m.keyShopPanel, 0, 0, typeof(Animation));
		ks.exitBtn = Button("exitBtn", m.keyShopPanel, m.keyShopPanel, "close", 220, 350);
		// The result panel is nested in the key shop at x -1200 relative to it. Its reselect
		// button sends set back to Panel_keyShop, and its one label goes into ks.labels.
		ks.resultPanel = Panel("resultPanel", m.keyShopPanel, -1200, 0);
		ks.reselectBtn = Button("reselectBtn", ks.resultPanel, m.keyShopPanel, "set", 0, -150);
		ks.labels = new[] { Label("Label", ks.reselectBtn) };

		m.optionPanel = OptionPanel(root);

		// Free gold: the map's button opens the offer of the other games' store pages, 30 gold each, once.
		GameObject free = hud.transform.FindChild("freeGold").gameObject;
		FreeGold fg = free.AddComponent<FreeGold>();
		fg.freeGoldBtn = free.GetComponent<UITexture>();
		// Panel_freeGold is a child of the freeGold button, not of root, so (-3000,-159) is
		// measured from that button. Both store buttons and the close button send to the FreeGold
		// added on that button, as getFree1, getFree2 and close.
		fg.getFreeGoldPanel = Panel("Panel_freeGold", free, -3000, -159);
		fg.puzzleDownBtn = TextureButton("puzzleDownBtn", fg.getFreeGoldPanel, free, "getFree1", 0, 0).GetComponent<UITexture>();
		fg.brickDownBtn = TextureButton("brickDownBtn", fg.getFreeGoldPanel, free, "getFree2", 288, 0).GetComponent<UITexture>();
		Button("closeBtn", fg.getFreeGoldPanel, free, "close", 300, 100);
	}

	// Items for money, skulls for gold; the two tabs slide one list in and the other out.
	static GameObject ShopPanel(GameObject root)
	{
		GameObject shop = Panel("Panel_Shop", root, -1000, -1500, typeof(Panel_Shop));
		Panel_Shop sh = shop.GetComponent<Panel_Shop>();
		// Six label_ labels are made directly on the shop panel and kept in sh.labels.
		sh.labels = Labels(shop, "label_", 6);
		sh.bg = Add<UISprite>("bg", shop).gameObject;
		sh.itemShopBtn = Button("itemShopBtn", shop, shop, "itemShop", -100, 300).GetComponent<UISprite>();
		sh.skullShopBtn = Button("skullShopBtn", shop, shop, "skullShop", 100, 300).GetComponent<UISprite>();
		sh.exitBtn = Button("exitBtn", shop, shop, "cloae", 220, 350);
		sh.btns = Obj("btns", shop, 0, -15);
		// The item list sits at x 0 and the skull list at x -1000, both at y -15.
		sh.btns_skull = Obj("btns_skull", shop, -1000, -15);
		sh.hasItemCount_labels = new UILabel[4];
		for (int i = 1; i <= 4; i++)
		{
			// Buy button i sits at y = 250 - 100 * i, from 150 for the first down to -150 for the
			// fourth. Its count label is its child and lands at index i - 1. The skull buttons
			// share those heights but have no count label.
			sh.hasItemCount_labels[i - 1] = Label("count", Button("buyItem" + i, sh.btns, shop, "buyItem", 0, 250 - 100 * i));
			Button("buySkul" + i, sh.btns_skull, shop, "buyItem_skull", 0, 250 - 100 * i);
		}
		sh.confirm = Obj("confirm", shop);
		Button("okBtn", sh.confirm, shop, "confirmOk", 0, -100);
		return shop;
	}

	// The cat: skulls buy levels; every fifth level unlocks a bomb, flown in by bomb_ani.
	static GameObject LevelUpPanel(GameObject root)
	{
		GameObject cat = Panel("Panel_LevelUp", root, -2000, 0, typeof(Panel_LevelUp));
		Panel_LevelUp lu = cat.GetComponent<Panel_LevelUp>();
		lu.skull = Obj("skull", cat, 0, 300);
		Label("Label", lu.skull);
		// These labels and sprites get no field on Panel_LevelUp here; their names are all that
		// identifies them.
		foreach (string n in new[] { "currentCatLevel", "currentBombRange", "reqSkullCount" }) Label(n, cat);
		foreach (string n in new[] { "currentBombImg", "currentLevelGuage", "checkBox2", "checkBox3", "checkBox4", "checkBox5" }) Add<UISprite>(n, cat);
		// Five bomb slots run 145 apart along y -314: bombImg_1 at x -290, bombImg_3 at 0 and
		// bombImg_5 at 290.
		for (int i = 1; i <= 5; i++) Obj("bombImg_" + i, cat, -290 + 145 * (i - 1), -314, typeof(UISprite), typeof(Animation));
		bombAni ba = Obj("bomb_ani", cat, -561, -424, typeof(UISprite), typeof(bombAni)).GetComponent<bombAni>();
		ba.effect = Obj("effect", ba.gameObject, 0, 0, typeof(UISprite));
		ba.bomb = Obj("bomb", ba.gameObject, 0, 0, typeof(UISprite));
		lu.bgBlack = Obj("bgBlack", cat, 0, 0, typeof(UISprite), typeof(TweenAlpha));
		// The black fade's alpha tween starts disabled, like the skull tween on the level-up
		// button below.
		lu.bgBlack.GetComponent<TweenAlpha>().enabled = false;
		lu.levelUpBtn = Button("levelUpBtn", cat, cat, "levelUpCheck", 0, -150);
		lu.levelUpEnable = Add<UISprite>("levelUpEnable", lu.levelUpBtn);
		lu.levelUpEnableSkullTween = Add<TweenScale>("skullTween", lu.levelUpBtn);
		lu.levelUpEnableSkullTween.enabled = false;
		lu.exitBtn = Button("exitBtn", cat, cat, "close", 220, 350);
		// notEnoughSkull is a panel inside the cat panel, parked at x -1200 relative to it. Its
		// two buttons send buySkull and closeNotEnoughSkullPanel to the cat panel.
		lu.notEnoughSkull = Panel("notEnoughSkull", cat, -1200, -30);
		Button("buySkullBtn", lu.notEnoughSkull, cat, "buySkull", 0, -100);
		Button("closeBtn", lu.notEnoughSkull, cat, "closeNotEnoughSkullPanel", 200, 150);
		return cat;
	}

	// Options: switches, the synopsis, the help pages, the tutorial, the reset and the test mode.
	static GameObject OptionPanel(GameObject root)
	{
		GameObject option = Panel("Panel_option", root, 1000, -1500, typeof(Panel_option));
		Panel_option o = option.GetComponent<Panel_option>();
		o.mainPanel = Panel("mainPanel", option);
		o.soundBtn = Button("soundBtn", o.mainPanel, option, "setSound", 100, 200).GetComponent<UISprite>();
		o.bgmBtn = Button("bgmBtn", o.mainPanel, option, "setBgm", 100, 130).GetComponent<UISprite>();
		o.notifyBtn = Button("notifyBtn", o.mainPanel, option, "setNotify", 100, 60).GetComponent<UISprite>();
		Button("synopsisBtn", o.mainPanel, option, "synopsis", -100, -30);
		Button("helpBtn", o.mainPanel, option, "help", 100, -30);
		Button("tutorialBtn", o.mainPanel, option, "tutorial", -100, -110);
		Button("resetBtn", o.mainPanel, option, "reset", 100, -110);
		// The developer's test mode switch: a sprite Panel_option colours, no button in the shipped game.
		o.testModeBtn = SpriteObj("testModeBtn", o.mainPanel, 0, -190);
		Button("closeBtn", o.mainPanel, option, "close", 220, 350);
		o.version = Label("version", o.mainPanel, 0, -300);
		// The help panel sits at x 1000 inside the option panel. Its page buttons send to
		// Panel_help, but its close button sends close_help to Panel_option.
		o.helpPanel = Panel("helpPanel", option, 1000, 0, typeof(Panel_help));
		Panel_help h = o.helpPanel.GetComponent<Panel_help>();
		h.nextBtn = Button("nextBtn", o.helpPanel, o.helpPanel, "helpNext", 200, -300);
		h.prevBtn = Button("prevBtn", o.helpPanel, o.helpPanel, "helpPrev", -200, -300);
		Button("closeBtn", o.helpPanel, option, "close_help", 220, 350);
		// The synopsis panel hangs from root, not from the options, at (5000,5000). Panel_option
		// gets no reference to it here; its exit button sends closePanel to Panel_synop.
		GameObject synop = Panel("Panel_synop", root, 5000, 5000, typeof(Panel_synop));
		synop.GetComponent<Panel_synop>().exitBtn = Button("exitBtn", synop, synop, "closePanel", 220, 350);
		return option;
	}

	// A Panel_stageSelect popup: level, best score, mission, the three keys, play and close.
	static GameObject StagePopup(string name, GameObject root)
	{
		// Both the stage and the boss popups are built here. The component's gameObject is the
		// panel itself, so the children hang on it and it is what is returned.
		Panel_stageSelect ss = Panel(name, root, 1000, 0, typeof(Panel_stageSelect)).GetComponent<Panel_stageSelect>();
		ss.stage = Label("stage", ss.gameObject, 0, 250);
		ss.bestScore = Label("bestScore", ss.gameObject, 0, 100);
		ss.mission = Add<UISprite>("mission", ss.gameObject, 0, 0);
		// The three star sprites stand 80 apart at y 180: -80, 0 and 80.
		ss.star_1 = Add<UISprite>("star_1", ss.gameObject, -80, 180);
		ss.star_2 = Add<UISprite>("star_2", ss.gameObject, 0, 180);
		ss.star_3 = Add<UISprite>("star_3", ss.gameObject, 80, 180);
		ss.labels = Labels(ss.gameObject, "label_", 3);
		// Play and close both send to the popup's own Panel_stageSelect, as startPlay and close.
		Button("playBtn", ss.gameObject, ss.gameObject, "startPlay", 0, -200);
		Button("closeBtn", ss.gameObject, ss.gameObject, "close", 200, 280);
		return ss.gameObject;
	}
}
