// The scene table's TutorialScene: MainPlayScene's board, HUD and panels driven by BubbleManager_tutorail, and the
// guide Panel_tutorial over them (the dimming bg with its hole, the hand, the text box, the two item cards, exit).
using System;
using UnityEngine;

public static partial class Scenes
{
	static void TutorialScene()
	{
		GameObject root = Obj("UI Root");
		TopBar(root);

		GameObject controller = Obj("Controller", root, 0, 0, typeof(BubbleManager_tutorail), typeof(BubbleGrid));
		BubbleManager_tutorail bm = controller.GetComponent<BubbleManager_tutorail>();
		bm.bg = SpriteObj("bg", root).gameObject;
		GameObject shooter = Board(bm, root, controller);
		// No pause button (the back key pauses); the exit button is the guide's.
		UISprite gauge = root.transform.Find("CatGuageBar").GetComponent<UISprite>();
		Cat_Animation cat = root.transform.Find("cat").GetComponent<Cat_Animation>();
		cat.eye = Add<SpriteRenderer>("eye", cat.gameObject);
		cat.tail = Add<SpriteRenderer>("tail", cat.gameObject);
		char_Animation hero = Obj("char", root, 250, -480, typeof(char_Animation)).GetComponent<char_Animation>();
		hero.eye = Add<SpriteRenderer>("eye", hero.gameObject);
		Obj("CharHead", root, 250, -440, typeof(Animation));

		PlayPanels(root);
		bm.winPanel = root.transform.Find("Panel_Win").gameObject;
		bm.losePanel = root.transform.Find("Panel_Lose").gameObject;

		// The guide: bg dims the screen but for its hole (a tap on it is handClick), the hand points into the hole.
		GameObject guide = Panel("Panel_tutorial", root, 0, 0, typeof(Panel_tutorial));
		Panel_tutorial pt = guide.GetComponent<Panel_tutorial>();
		pt.charImg = new[] { hero.eye };
		pt.catImg = new[] { cat.eye, cat.tail };
		pt.catGuage = new[] { gauge };
		pt.shooterPanel = shooter.GetComponent<UIPanel>();
		pt.bubblePanel = bm.bubblePanel.GetComponent<UIPanel>();
		pt.bg = Button("bg", guide, guide, "handClick");
		pt.bg.GetComponent<UISprite>().width = pt.bg.GetComponent<UISprite>().height = 4000;
		pt.hand = SpriteObj("hand", pt.bg).gameObject;
		pt.handBtn = Button("handBtn", pt.bg, guide, "handClick");
		pt.box = SpriteObj("box", guide, -66, -186);
		pt.boxTxt = Label("boxTxt", pt.box.gameObject);
		// The Guide and Rainbow slots as the guide shows them, with their counts.
		pt.item = SpriteObj("item", guide, 28, -585);
		pt.item_count = SpriteObj("itemCountBg", pt.item.gameObject, 30, 30).gameObject;
		Label("Label", pt.item_count);
		pt.item2 = SpriteObj("item2", guide, 123, -585);
		pt.item_count2 = SpriteObj("itemCountBg", pt.item2.gameObject, 30, 30).gameObject;
		Label("Label", pt.item_count2);
		// The item's card, then the card that gives it.
		pt.itembg = Obj("itembg", guide);
		pt.itemImg_1 = SpriteObj("itemImg", pt.itembg, 0, 100);
		pt.itemName_1 = Label("itemName", pt.itembg, 0, 40);
		pt.itemText_1 = Label("itemText", pt.itembg);
		pt.itemBuybg = Obj("itemBuybg", guide);
		pt.itemImg_2 = SpriteObj("itemImg", pt.itemBuybg, 0, 100);
		pt.itemName_2 = Label("itemName", pt.itemBuybg, 0, 40);
		pt.itemText_2 = Label("itemText", pt.itemBuybg);
		pt.arrow = SpriteObj("arrow", pt.itemBuybg, 26, -128);
		pt.buyBtn = Label("buyBtn", pt.itemBuybg, 0, -100);
		pt.exitBtnObj = Button("exitBtnObj", guide, controller, "backToMenu", 300, 590);
		pt.exitBtn = Label("Label", pt.exitBtnObj);

		// The prefabs the tutorial makes, as in MainPlayScene.
		bm.ball = Prefab(Obj("ball", null, 0, 0, typeof(UISprite), typeof(Animation), typeof(Bubble)));
		bm.effect = PopEffect("clearEffect", "eff_clear");
		bm.effect_bomb = PopEffect("bombEffect", "eff_bomb");
		bm.thunderEffect = Prefab(Obj("Eff_Thunder", null, 0, 0, typeof(UISprite), typeof(Eff_Thunder)));
		ItemOverlays(bm);
	}
}
