// The scene table's play scene, MainPlayScene: the board, the shooter, the panels and the prefabs its scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Returns count 2×2 textures named name_1 to name_count. For example,
	/// FrameTextures("eff_change", 4) gives eff_change_1 to eff_change_4. Nothing is drawn into
	/// them, so the frames differ only by name. A count of 0 gives an empty list.
	/// </summary>
	static List<Texture2D> FrameTextures(string name, int count)
	{
		List<Texture2D> l = new List<Texture2D>();
		for (int i = 0; i < count; i++) l.Add(new Texture2D(2, 2) { name = name + "_" + (i + 1) });
		return l;
	}
	/// <summary>
	/// Obj makes the object with a UISprite, then each extra component type is added in the order
	/// given. The sprite is returned rather than the GameObject, so callers that need the object
	/// take .gameObject.
	/// </summary>
	static UISprite SpriteObj(string name, GameObject parent, float x = 0, float y = 0, params Type[] components)
	{
		GameObject g = Obj(name, parent, x, y, typeof(UISprite));
		foreach (Type t in components) g.AddComponent(t);
		return g.GetComponent<UISprite>();
	}

	// The board, the shooter with its cannon, and the HUD every single-player scene has, for the scene's manager bm.
	static GameObject Board(dynamic bm, GameObject root, GameObject controller)
	{
		// bm is dynamic, so each bm.field assignment in this method is bound at run time against
		// the object passed in, which MainPlayScene passes as a BubbleManager. A field that is
		// missing, or whose type does not accept the value, throws RuntimeBinderException on that
		// line instead of failing to compile.
		bm.rect = SpriteObj("rect", root);
		bm.label = Label("label", root, 0, -600);

		// The board: bubbles are made under parent, the shot and the next bubble sit in Panel_shooter, parked ones in bubblePanel.
		bm.parent = Obj("parent", root);
		bm.bubblePanel = Panel("bubblePanel", root);
		bm.bubblePanel_large = Obj("bubblePanel_large", root);
		GameObject shooter = Panel("Panel_shooter", root);
		bm.compressor = SpriteObj("compressor", root).gameObject;
		// The change effect, the change button below and nextTimeBomb (added by MainPlayScene) all
		// sit at (199, -407) in Panel_shooter.
		GameObject change = Obj("effect_change", shooter, 199, -407, typeof(UITexture), typeof(changeEffect));
		change.GetComponent<changeEffect>().tex = FrameTextures("eff_change", 4);
		bm.effect_change = change;
		Button("changeBtn", shooter, controller, "changeBubble", 199, -407);

		// The cannon: its aiming dots, checked against the grid.
		GameObject cannonObj = Obj("cannon", shooter, 0, -320, typeof(CannonScript));
		CannonScript cannon = cannonObj.GetComponent<CannonScript>();
		// The grid comes from the controller object. GetComponent gives null if that object has no
		// BubbleGrid, which is why MainPlayScene creates Controller with BubbleGrid beside
		// BubbleManager.
		cannon._grid = controller.GetComponent<BubbleGrid>();
		// Fourteen aiming dots, named point_0 to point_13 and given cannonObj as their parent,
		// fill every slot of the array.
		cannon.points = new UISprite[14];
		for (int i = 0; i < cannon.points.Length; i++) cannon.points[i] = SpriteObj("point_" + i, cannonObj);
		bm.cannon = cannon;

		SpriteObj("CatGuageBar", root, -300, -560);
		Label("Label_MyLevel", root, -300, 590);
		// The isUsed sprite is built but starts disabled.
		SpriteObj("isUsed", root, 30, -585).enabled = false;
		bm.comboTxt = Label("comboTxt", root, -1000, -221);
		bm.GameEndObjLabel = Obj("GameEndObjLabel", root, 0, -300, typeof(UILabel), typeof(Animation)).GetComponent<UILabel>();
		bm.GameEndObjAtTime = SpriteObj("GameEndObjAtTime", root, 0, -400, typeof(Animation));
		Obj("cat", root, -250, -480, typeof(Cat_Animation));

		// Items: each button shows its count in itemCountBg/Label.
		GameObject items = Panel("Panel_item", root, 0, -585);
		// The two arrays are paired by index: itemNames names each button object, and the matching
		// itemCalls entry is passed to Button with controller. The casing differs ("rainbow" and
		// "Rainbow", "FireBall" and "Fireball"), so one array cannot serve for both. The loop's 4
		// must match both lengths: a shorter array throws IndexOutOfRangeException, and extra
		// entries in a longer one are skipped.
		string[] itemNames = { "Guide", "rainbow", "FireBall", "Thunder" };
		string[] itemCalls = { "Guide", "Rainbow", "Fireball", "Thunder" };
		for (int i = 0; i < 4; i++)
		{
			// The buttons are 95 apart starting at x 28, giving 28, 123, 218 and 313.
			GameObject b = Button(itemNames[i], items, controller, itemCalls[i], 28 + 95 * i, 0);
			// Each button's count badge is a sprite at (30, 30) under the button, holding a Label.
			Label("Label", SpriteObj("itemCountBg", b, 30, 30).gameObject);
		}
		// The shooter panel is returned so MainPlayScene can add nextTimeBomb to it.
		return shooter;
	}

	static void MainPlayScene()
	{
		// NGUI's root scale: the 1280-high UI is 2 world units high (LastBubbleEffect moves in world units).
		GameObject root = Obj("UI Root");
		// The scale is 2/1280 = 0.0015625 world units per UI unit, so 640 UI units make one world
		// unit.
		root.transform.localScale = Vector3.one * (2f / 1280f);
		TopBar(root);

		// One object carries both BubbleManager and BubbleGrid. Board takes the grid from it for
		// the cannon, and the HUD and item buttons are given it.
		GameObject controller = Obj("Controller", root, 0, 0, typeof(BubbleManager), typeof(BubbleGrid));
		BubbleManager bm = controller.GetComponent<BubbleManager>();
		bm.bg = SpriteObj("bg", root);
		// Board receives the manager as dynamic and fills its fields. The shooter panel it returns
		// takes nextTimeBomb on the next line.
		GameObject shooter = Board(bm, root, controller);
		bm.nextTimeBomb = SpriteObj("nextTimeBomb", shooter, 199, -407).gameObject;

		// The play HUD.
		Button("btn_back", root, controller, "OnPause", -330, 590);
		// At y -1500 the map button is outside the ±640 range of the 1280-high layout.
		Button("Sprite_mapBtn", root, controller, "editMap", -71, -1500);
		Obj("TimeModeAni", root, -250, -520, typeof(UISprite), typeof(TimeModeAni));
		bm.TimeMoveAni = Obj("TimeMoveAni", root);
		bm.skullLabel = Label("skullLabel", root, 300, 520);
		Obj("MainChar", root);
		Obj("char", root, 250, -480, typeof(char_Animation));
		Obj("CharHead", root, 250, -440, typeof(Animation));
		bm.Panel_ItemScript = Panel("Panel_ItemScript", root, 0, -300);
		SpriteObj("item", bm.Panel_ItemScript);
		Label("Label_name", bm.Panel_ItemScript, 0, 60);
		Label("Label_script", bm.Panel_ItemScript, 0, 0);
		Obj("eff_Texture", bm.Panel_ItemScript, 0, 0, typeof(UITexture));
		Button("okBtn", bm.Panel_ItemScript, controller, "itemUseConfirm", 100, -80);
		Button("cancelBtn", bm.Panel_ItemScript, controller, "itemUseCancel", -100, -80);
		// The item confirmation panel is hidden only after all five of its children have been
		// added.
		bm.Panel_ItemScript.SetActive(false);

		// PlayPanels must run before the three Find calls below, because they look up by path the
		// objects it creates. A path that matches nothing makes Find return null, and .gameObject
		// then throws NullReferenceException.
		PlayPanels(root);
		// This path picks the mission bar's targetImg, not the one under Panel_ShowMode's bg, so
		// bugImg and Panel_Mission's targetImg are the same object.
		bm.bugImg = root.transform.Find("Panel_Mission/targetImg").gameObject;
		bm.winPanel = root.transform.Find("Panel_Win").gameObject;
		bm.losePanel = root.transform.Find("Panel_Lose").gameObject;
		// Prefabs are made last; PlayPrefabs also calls ItemOverlays.
		PlayPrefabs(bm);
	}

	// The panels every play scene has: score and stars, the mission bar, the goal card, pause, item purchase, win and lose.
	static void PlayPanels(GameObject root)
	{
		// Score and star thresholds.
		GameObject top = Panel("Panel_UI_Top", root, 0, 560, typeof(Panel_UI_Top));
		Panel_UI_Top pt = top.GetComponent<Panel_UI_Top>();
		// The field scoerLabel takes the object named scoreLabel.
		pt.scoerLabel = Label("scoreLabel", top, -250, 0);
		pt.skullLabel = Label("skullLabel", top, 300, 0);
		pt.star_fill = SpriteObj("star_fill", top, -180, 0);
		// The three star sprites are given no position, so SpriteObj passes its defaults of 0, 0.
		pt.star_1 = SpriteObj("star_1", top);
		pt.star_2 = SpriteObj("star_2", top);
		pt.star_3 = SpriteObj("star_3", top);

		// The mission bar: shots or seconds left, and the goal.
		GameObject mission = Panel("Panel_Mission", root, 0, 0, typeof(Panel_Mission));
		Panel_Mission pm = mission.GetComponent<Panel_Mission>();
		pm.targetImg = SpriteObj("targetImg", mission, 300, 593);
		pm.totlaCount = Label("totalCount", mission, 390, 593);
		pm.curCount = Label("curCount", mission, 350, 593);
		// shootCount, shootCircle and shootCircleBack share the spot (0, -400).
		pm.shootCount = Obj("shootCount", mission, 0, -400, typeof(UILabel), typeof(Animation)).GetComponent<UILabel>();
		pm.shootCircle = SpriteObj("shootCircle", mission, 0, -400, typeof(TweenColor));
		pm.shootCircleBack = SpriteObj("shootCircleBack", mission, 0, -400, typeof(TweenColor));
		// Both TweenColor components are disabled as soon as they exist, so neither updates until
		// code enables it.
		pm.shootCircle.GetComponent<TweenColor>().enabled = false;
		pm.shootCircleBack.GetComponent<TweenColor>().enabled = false;
		pm.boss = Obj("boss", mission, 0, 450);
		// bossHp is given boss as its parent.
		pm.bossHp = SpriteObj("bossHp", pm.boss);

		// The goal card shown as the stage starts.
		GameObject show = Panel("Panel_ShowMode", root, 0, 0, typeof(Panel_ShowMode));
		Panel_ShowMode sm = show.GetComponent<Panel_ShowMode>();
		sm.bg = SpriteObj("bg", show).gameObject;
		sm.labels = Labels(sm.bg, "label_", 3);
		sm.modeImg = SpriteObj("modeImg", sm.bg, 0, 100);
		sm.targetImg = SpriteObj("targetImg", sm.bg, 0, -50);
		// Stages 3 and 9: the tutorial card. Stages 4, 10, 20 and 23: the item's card, its free one, then a tap on it; the hand
		// points at each step and stays over the board until the first shot.
		sm.tuto = Obj("tuto", show);
		sm.count = Label("count", sm.tuto, 0, 100);
		sm.tuto_img_1 = SpriteObj("tuto_img_1", sm.tuto, -100, 0);
		sm.tuto_img_2 = SpriteObj("tuto_img_2", sm.tuto, 100, 0);
		sm.itemTuto = Obj("itemTuto", show);
		sm.itemBg = Obj("itemBg", sm.itemTuto);
		sm.itemImg = SpriteObj("itemImg", sm.itemBg, 0, 100);
		sm.itemName = Label("itemName", sm.itemBg, 0, 50);
		sm.itemScript = Label("itemScript", sm.itemBg);
		// okbtnTxt is the Label under itemCheckBtn. The goal card's buttons are given show, the
		// Panel_ShowMode object, where the HUD's buttons are given controller.
		sm.okbtnTxt = Label("okbtnTxt", Button("itemCheckBtn", sm.itemBg, show, "itemCheck", 0, -200));
		sm.itemBuy = Obj("itemBuy", sm.itemTuto);
		sm.itemImg2 = SpriteObj("itemImg2", sm.itemBuy, 0, 100);
		sm.itemName2 = Label("itemName2", sm.itemBuy, 0, 50);
		sm.itemScript2 = Label("itemScript2", sm.itemBuy);
		sm.arrow = SpriteObj("arrow", sm.itemBuy);
		Button("itemBuyBtn", sm.itemBuy, show, "buyItem", 0, -200);
		sm.curItem = SpriteObj("curItem", sm.itemTuto);
		Button("itemUseBtn", sm.itemTuto, show, "useItem", 0, -580);
		// The hand is given root as its parent, not the card, and starts at x -1000.
		sm.hand = SpriteObj("tutorial_hand", root, -1000, 0).gameObject;

		// The pause menu: its page of buttons, the retry and exit questions, and the sound options.
		GameObject pause = Panel("Panel_Pause", root, 0, 2000, typeof(Panel_Pause));
		Panel_Pause pp = pause.GetComponent<Panel_Pause>();
		pp.bg = SpriteObj("bg", pause).gameObject;
		pp.labels = Labels(pause, "label_", 14);
		pp.obj = Obj("obj", pause);
		Button("resumeBtn", pp.obj, pause, "resume", 0, 150);
		Button("retryLevelBtn", pp.obj, pause, "replay", 0, 50);
		Button("menuBtn", pp.obj, pause, "goToMenu", 0, -50);
		Button("optionBtn", pp.obj, pause, "option", 0, -150);
		pp.retryObj = Obj("retryObj", pause);
		Button("retryBtn", pp.retryObj, pause, "retry", -100, -100);
		// retryCancelBtn and exitCancelBtn both pass exitCancel.
		Button("retryCancelBtn", pp.retryObj, pause, "exitCancel", 100, -100);
		pp.exitObj = Obj("exitObj", pause);
		Button("exitBtn", pp.exitObj, pause, "exit", -100, -100);
		Button("exitCancelBtn", pp.exitObj, pause, "exitCancel", 100, -100);
		pp.optionObj = Obj("optionObj", pause);
		// bgmBtn and soundBtn keep each button's UISprite; GetComponent gives null if Button made
		// none.
		pp.bgmBtn = Button("bgmBtn", pp.optionObj, pause, "setMusic", 100, 50).GetComponent<UISprite>();
		pp.soundBtn = Button("soundBtn", pp.optionObj, pause, "setSound", 100, -50).GetComponent<UISprite>();
		Button("optionResumeBtn", pp.optionObj, pause, "resume", 0, -200);

		// Buying an item that has run out.
		GameObject buyItem = Panel("Panel_buyItem", root, -1000, 0, typeof(Panel_buyItem));
		buyItem.GetComponent<Panel_buyItem>().labels = Labels(buyItem, "label_", 2);
		// All three buttons here are given buyItem, the panel's own object.
		Button("buyItemBtn", buyItem, buyItem, "buyItem", 0, -150);
		Button("itemGoldBtn", buyItem, buyItem, "buyGold", 150, 250);
		Button("closeItemBtn", buyItem, buyItem, "Close", 200, 300);

		// The win panel: the win picture, then the panel with stars, score, share and continue; the key for three stars.
		GameObject win = Panel("Panel_Win", root, 0, 1500, typeof(Panel_Win));
		Panel_Win pw = win.GetComponent<Panel_Win>();
		pw.bg = SpriteObj("bg", win).gameObject;
		pw.blackBG = SpriteObj("blackBG", win);
		pw.winImg = Obj("winImg", win, 0, 67, typeof(UISprite), typeof(Animation));
		pw.winPanel = Panel("winPanel", win);
		pw.labels = Labels(pw.winPanel, "label_", 3);
		pw.curStage = Label("curStage", pw.winPanel, 0, 420);
		pw.score = Label("score", pw.winPanel, 0, 200);
		// The win stars sit 148 apart around x 0, each with an Animation. The lose panel's stars
		// use the same spots without one.
		pw.star_1 = SpriteObj("star_1", pw.winPanel, -148, 321, typeof(Animation));
		pw.star_2 = SpriteObj("star_2", pw.winPanel, 0, 321, typeof(Animation));
		pw.star_3 = SpriteObj("star_3", pw.winPanel, 148, 321, typeof(Animation));
		pw.highScore = SpriteObj("highScore", pw.winPanel, 0, 250);
		pw.front = Obj("front", pw.winPanel);
		pw.shareItemCursor = SpriteObj("shareItemCursor", pw.winPanel, 0, -16);
		// Five share slots sit at x -200 + 100·i, giving -200, -100, 0, 100 and 200. Their names
		// count from 1, so index 0 is shareItem_1.
		pw.shareItem = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			pw.shareItem[i] = SpriteObj("shareItem_" + (i + 1), pw.winPanel, -200 + 100 * i, 0).gameObject;
			SpriteObj("timerBg", pw.shareItem[i]);
			SpriteObj("img", pw.shareItem[i]);
			// Each slot holds timerBg, img and a Label 40 below the slot.
			Label("Label", pw.shareItem[i], 0, -40);
		}
		pw.shareBtn = Button("shareBtn", pw.winPanel, win, "shareScore", -120, -250);
		// Only the share and continue buttons get UIButtonScale.
		pw.shareBtn.AddComponent<UIButtonScale>();
		pw.continueBtn = Button("continueBtn", pw.winPanel, win, "continueGame", 120, -250);
		pw.continueBtn.AddComponent<UIButtonScale>();
		// The review and key panels are given root as their parent, outside the win panel, though
		// pw keeps both.
		pw.reviewPanel = ReviewPanel(root);
		pw.keyAniPanel = Panel("Panel_GetKey", root, 1000, 0, typeof(Panel_GetKey));
		Panel_GetKey gk = pw.keyAniPanel.GetComponent<Panel_GetKey>();
		gk.star = SpriteObj("star", pw.keyAniPanel, 0, 0, typeof(Animation));
		gk.key = SpriteObj("key", pw.keyAniPanel);
		// eff keeps the UITexture. Its changeEffect gets four eff_key frames, in the same way
		// effect_change gets eff_change frames.
		gk.eff = Obj("eff", pw.keyAniPanel, 0, 0, typeof(UITexture), typeof(changeEffect)).GetComponent<UITexture>();
		gk.eff.GetComponent<changeEffect>().tex = FrameTextures("eff_key", 4);

		// The lose panel: the paid continue with its countdown, then the failure picture and panel.
		GameObject lose = Panel("Panel_Lose", root, 0, -1500, typeof(Panel_Lose));
		Panel_Lose pl = lose.GetComponent<Panel_Lose>();
		pl.bg = SpriteObj("bg", lose).gameObject;
		pl.labels = Labels(lose, "label_", 5);
		// The paid-continue page starts at x 1000 within the lose panel, and an Animation is added
		// after Panel makes it.
		pl.continuePanel = Panel("continuePanel", lose, 1000, 0);
		pl.continuePanel.AddComponent<Animation>();
		pl.continueTimeImg = SpriteObj("continueTimeImg", pl.continuePanel, 0, 100);
		// The Label under continueTimeImg takes the default position 0, 0.
		Label("Label", pl.continueTimeImg.gameObject);
		pl.continue_countImg = SpriteObj("continue_countImg", pl.continuePanel);
		pl.continue_timeImg = SpriteObj("continue_timeImg", pl.continuePanel);
		pl.continue_boomImg = SpriteObj("continue_boomImg", pl.continuePanel);
		Button("continueGameBtn", pl.continuePanel, lose, "continueGame", 0, -150);
		Button("closeContinueBtn", pl.continuePanel, lose, "closeContinuePanel", 200, 250);
		pl.loseImg = Obj("loseImg", lose, 0, 67, typeof(UISprite), typeof(Animation));
		pl.losePanel = Panel("losePanel", lose);
		pl.curStage = Label("curStage", pl.losePanel, 0, 420);
		pl.score = Label("score", pl.losePanel, 0, 200);
		pl.mission = SpriteObj("mission", pl.losePanel, 0, 300);
		pl.star_1 = SpriteObj("star_1", pl.losePanel, -148, 321);
		pl.star_2 = SpriteObj("star_2", pl.losePanel, 0, 321);
		pl.star_3 = SpriteObj("star_3", pl.losePanel, 148, 321);
		Button("replayBtn", pl.losePanel, lose, "replayGame", 0, -250);

	}

	// A pop's effect prefab: its frames and the score it shows.
	static GameObject PopEffect(string name, string frames)
	{
		// The effect is built with a null parent and handed to Prefab, whose result is returned.
		// Both pop types share this shape (a UITexture with clearEffect, four frames and a txt
		// Label) and differ only in name and frame prefix.
		GameObject g = Obj(name, null, 0, 0, typeof(UITexture), typeof(clearEffect));
		g.GetComponent<clearEffect>().tex = FrameTextures(frames, 4);
		g.GetComponent<clearEffect>().txt = Label("txt", g);
		return Prefab(g);
	}

	static void PlayPrefabs(BubbleManager bm)
	{
		// The prefabs: the bubble, and the effects each made at its moment.
		GameObject ball = Obj("ball", null, 0, 0, typeof(UISprite), typeof(Animation), typeof(Bubble));
		bm.ball = Prefab(ball);
		// The clear and bomb pops take the frames eff_clear_1 to eff_clear_4 and eff_bomb_1 to
		// eff_bomb_4.
		bm.effect = PopEffect("clearEffect", "eff_clear");
		bm.effect_bomb = PopEffect("bombEffect", "eff_bomb");
		bm.effect_ice = Prefab(Obj("Effect_Ice", null, 0, 0, typeof(UISprite), typeof(Effect_Ice)));
		bm.effect_boom = Prefab(Obj("BoomEffect", null, 0, 0, typeof(UISprite), typeof(BoomEffect)));
		// The object named TimeLectEffect goes into effect_TimeLeft.
		bm.effect_TimeLeft = Prefab(Obj("TimeLectEffect", null, 0, 0, typeof(UISprite), typeof(Animation), typeof(TimeLectEffect)));
		bm.thunderEffect = Prefab(Obj("Eff_Thunder", null, 0, 0, typeof(UISprite), typeof(Eff_Thunder)));
		GameObject bug = Obj("ladyBug", null, 0, 0, typeof(UISprite), typeof(TweenScale), typeof(ladyBugAni));
		// The ladybug's TweenScale grows it from zero over 0.2 s. The tween starts disabled, so it
		// runs only once code enables it.
		bug.GetComponent<TweenScale>().from = Vector3.zero;
		bug.GetComponent<TweenScale>().duration = 0.2f;
		bug.GetComponent<TweenScale>().enabled = false;
		bm.bug = Prefab(bug);
		// ItemOverlays takes bm as dynamic, so its three fields are bound at run time.
		ItemOverlays(bm);
	}

	// The pictures an item puts on the shooter, for the scene's manager bm.
	static void ItemOverlays(dynamic bm)
	{
		// Entries come in pairs: the even index is the object name and the odd index its sprite
		// name. For i = 1, the loop reads overlays[2] "thunder" and overlays[3] "bubble_item_1".
		// The loop's 3 needs all six entries.
		string[] overlays = { "fireball", "bubble_item_2", "thunder", "bubble_item_1", "rainbow", "bubble_item_4" };
		GameObject[] item = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			item[i] = Obj(overlays[2 * i], null, 0, 0, typeof(UISprite));
			item[i].GetComponent<UISprite>().spriteName = overlays[2 * i + 1];
			Prefab(item[i]);
		}
		// The item indexes follow the pairs: 0 is fireball, 1 is thunder and 2 is rainbow.
		bm.fireball = item[0];
		bm.thunder = item[1];
		bm.rainbow = item[2];
	}
}
