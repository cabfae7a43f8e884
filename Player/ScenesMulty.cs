// The scene table's two-player battle, multyPlayScene: the board and shooter, the lobby (Panel_RTM), the rival's mirror
// board, the start, pause and end panels and the battle ranking.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void MultyPlayScene()
	{
		GameObject root = Obj("UI Root");
		// Both BubbleGrid and MultyManager sit on this one controller. The cannon below gets this
		// same BubbleGrid, and the pause, retry, end and quit buttons send their messages here.
		GameObject ctl = Obj("Controller", root, 0, 0, typeof(BubbleGrid), typeof(MultyManager));
		MultyManager m = ctl.GetComponent<MultyManager>();
		m.bg = Add<UISprite>("bg", root);
		// Chained assignment: bubblePanel and parent both hold the one Panel_bubble object, and
		// the rect and compressor are its children.
		m.bubblePanel = m.parent = Obj("Panel_bubble", root);
		m.rect = Add<UISprite>("rect", m.bubblePanel);
		m.compressor = Obj("compressor", m.bubblePanel);
		m.ball = Prefab(Obj("ball", null, 0, 0, typeof(UISprite), typeof(Bubble), typeof(Animation)));
		GameObject effect = Obj("effect", null, 0, 0, typeof(UITexture), typeof(clearEffect));
		effect.GetComponent<clearEffect>().txt = Label("txt", effect);
		m.effect = Prefab(effect);
		Obj("Panel_shooter", root);
		m.cannon = Add<CannonScript>("cannon", root, 0, -600);
		m.cannon._grid = ctl.GetComponent<BubbleGrid>();
		// The array is sized to twelve and filled in order, so the cannon's aim points are the
		// children point_0 to point_11.
		m.cannon.points = new UISprite[12];
		for (int i = 0; i < 12; i++) m.cannon.points[i] = Add<UISprite>("point_" + i, m.cannon.gameObject);
		Obj("cat", root, -250, -600, typeof(Cat_Animation));
		Button("pauseBtn", root, ctl, "pause", 330, 560);

		// The rival's board in small: a sprite for each of its 20 rows by 11 cells.
		GameObject guest = Panel("Panel_bubble_guest", root, 140, 560, typeof(Panel_bubble_guest));
		// Odd rows shift half a cell right and each row drops 14. Row 0 cell 0 sits at (0,0), row
		// 1 cell 0 at (8,-14) and row 19 cell 10 at (168,-266). All of these are relative to the
		// guest panel at (140,560).
		for (int r = 0; r < 20; r++)
			for (int c = 0; c < 11; c++) Add<UISprite>("Ball_" + r + "_" + c, guest, c * 16 + r % 2 * 8, -r * 14);

		// The lobby: the player's and the rival's panels, the match buttons and the search animation.
		GameObject rtm = Panel("Panel_RTM", root, 0, 0, typeof(RTMManager));
		RTMManager l = rtm.GetComponent<RTMManager>();
		l.guest = guest.GetComponent<Panel_bubble_guest>();
		l.worldMap = Add<UISprite>("worldMap", rtm);
		// PlayerPanel fills the icon and name fields through its out parameters. The two panels
		// differ only in x: -120 for the player and 120 for the rival.
		l.myPanel = PlayerPanel("myPanel", rtm, -120, out l.myIcon, out l.myName);
		l.guestPanel = PlayerPanel("guestPanel", rtm, 120, out l.guestIcon, out l.guestName);
		l.connectBtn = Button("connectBtn", rtm, rtm, "ConncetButtonPress", 0, -150);
		l.autoMatchBtn = Button("autoMatchBtn", rtm, rtm, "find", -120, -250);
		l.inviteBtn = Button("inviteBtn", rtm, rtm, "invite", 120, -250);
		l.LeaveBtn = Button("LeaveBtn", rtm, rtm, "restart", 0, -250);
		l.quitBtn = Button("quitBtn", rtm, ctl, "backToMenu", -200, 350);
		l.status = Label("status", rtm, 0, -350);
		l.connecting = Obj("connecting", rtm, 0, -100);
		l.connectingImg = Obj("connectingImg", l.connecting, 0, 0, typeof(UISprite), typeof(Animation)).GetComponent<UISprite>();

		GameObject rank = Panel("Panel_BattleRank", root, 0, 812, typeof(Panel_BattleRank));
		Panel_BattleRank br = rank.GetComponent<Panel_BattleRank>();
		// The ranking's button is a child of the lobby, but it sends viewRank to the ranking
		// panel, so Panel_BattleRank handles a tap made on the lobby.
		l.battleRank = Button("battleRank", rtm, rank, "viewRank", 200, 350);
		br.myList = Obj("myList", rank, 0, -300, typeof(UISprite), typeof(BattleRankList)).GetComponent<BattleRankList>();
		br.grid = Obj("grid", rank, 0, 250, typeof(UIGrid));
		UIGrid rows = br.grid.GetComponent<UIGrid>();
		rows.arrangement = UIGrid.Arrangement.Vertical;
		rows.cellHeight = 80;
		br.listPrefabs = Prefab(Obj("BattleRankList", null, 0, 0, typeof(UISprite), typeof(BattleRankList)));

		// "START" for two seconds when the match begins.
		GameObject show = Panel("Panel_ShowMode", root, 0, 3000, typeof(Panel_ShowMode_multy));
		m.startImg = Add<UISprite>("startImg", show);

		GameObject pause = Panel("Panel_Pause", root, 0, 2000, typeof(Panel_Pause_multy));
		Panel_Pause_multy p = pause.GetComponent<Panel_Pause_multy>();
		p.bg = Add<UISprite>("bg", pause).gameObject;
		p.obj = Obj("obj", pause);
		m.labels = Labels(p.obj, "label_", 3);
		Button("resumeBtn", p.obj, pause, "resume", 0, 100);
		Button("replayBtn", p.obj, pause, "replay", 0, 0);
		Button("menuBtn", p.obj, pause, "goToMenu", 0, -100);
		p.bgmBtn = Button("musicBtn", p.obj, pause, "setMusic", -100, -200).GetComponent<UISprite>();
		p.soundBtn = Button("soundBtn", p.obj, pause, "setSound", 100, -200).GetComponent<UISprite>();
		p.retryObj = Obj("retryObj", pause);
		// retryObj and exitObj each hold a yesBtn and a noBtn with the same names, so a tap
		// command tells them apart by path, such as "retryObj/yesBtn". The yes buttons go to the
		// controller and the no buttons back to the pause panel.
		Button("yesBtn", p.retryObj, ctl, "replay", -100, -100);
		Button("noBtn", p.retryObj, pause, "exitCancel", 100, -100);
		p.exitObj = Obj("exitObj", pause);
		Button("yesBtn", p.exitObj, ctl, "backToMenu", -100, -100);
		Button("noBtn", p.exitObj, pause, "exitCancel", 100, -100);

		GameObject end = Panel("Panel_GameEnd", root, -1200, 0);
		m.gameEndImg = Add<UISprite>("gameEndImg", end, 0, 150);
		m.gameEndTxt = Add<UISprite>("gameEndTxt", end, 0, 50);
		m.gameEndLabel = Label("gameEndLabel", end, 0, -20);
		// All three end buttons send to the controller. The one named closeBtn sends replay, not a
		// close.
		l.gameEndRetryBtn = Button("retryBtn", end, ctl, "retry", -150, -150);
		l.gameEndCloseBtn = Button("closeBtn", end, ctl, "replay", 0, -150);
		Button("menuBtn", end, ctl, "backToMenu", 150, -150);
	}

	// A player's panel in the lobby: flag, icon, name, wins ("Lebel_battle"), losses ("Lebel_win") and score.
	static GameObject PlayerPanel(string name, GameObject parent, float x, out UITexture icon, out UILabel label)
	{
		// The children are placed relative to the panel at (x, 100), stacked from the flag at 80
		// down to the score at -90.
		GameObject g = Obj(name, parent, x, 100);
		Add<UISprite>("flag_my", g, 0, 80);
		icon = Add<UITexture>("icon", g, 0, 40);
		label = Label("name", g, 0, 0);
		Label("Lebel_battle", g, 0, -30);
		Label("Lebel_win", g, 0, -60);
		Label("Lebel_score", g, 0, -90);
		return g;
	}
}
