// The scene table's map editor, mapTool: ToolManager, the 40-row grid of bubble cells, the palette and toolbar,
// the option panel (limit, target, counts, star scores, file names) and the confirm panel.
using UnityEngine;

public static partial class Scenes
{
	// The palette: empty, colours, skull, empty cell, bug, rock, random, thunder, slime, thorns, ice.
	static readonly int[] palette = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 19, 31, 32, 33, 34, 99 };

	static void MapTool()
	{
		GameObject root = Obj("UI Root");
		GameObject tm = Obj("ToolManager", root);
		ToolManager t = tm.AddComponent<ToolManager>();
		t.grid = Add<UIGrid>("grid", root, 0, 300);
		t.grid.arrangement = UIGrid.Arrangement.Vertical;
		t.grid.cellHeight = 30;
		// Even lines of the map hold 11 bubbles, odd lines 10, set half a bubble in.
		t.prefab_1 = Row("prefab_1", 11);
		t.prefab_2 = Row("prefab_2", 10);

		// The toolbar under the grid.
		GameObject bar = Obj("toolbar", root, 0, -350);
		for (int i = 0; i < palette.Length; i++)
			Button("btn_" + palette[i].ToString("00"), bar, tm, "changeBubble", -200 + 40 * (i % 11), 40 - 40 * (i / 11));
		t.currentBubble = Add<UISprite>("currentBubble", bar, -260, 20);
		t.randomCount = Label("randomCount", bar, 160, -40);
		t.randomCount.text = "5";
		Button("randomBtn", bar, tm, "makeRandom", 220, -40);
		Button("clearBtn", bar, tm, "makeClear", 220, 0);
		Button("optionBtn", bar, tm, "viewOption", 220, 40);
		Button("backBtn", bar, tm, "backToMenu", -260, -40);

		// The option panel: limit and target choices with their counts, star scores, file names.
		t.optionPanel = Panel("optionPanel", root, 1000, 0);
		GameObject o = t.optionPanel;
		for (int i = 1; i <= 3; i++) Button("mission_" + i, o, tm, "checkMission", -150 + 150 * (i - 1), 250);
		t.target1 = Button("target_1", o, tm, "checkTarget", -150, 100);
		t.target2 = Button("target_2", o, tm, "checkTarget", 0, 100);
		t.target3 = Button("target_3", o, tm, "checkTarget", 150, 100);
		t.downTxt = Obj("downTxt", o, -150, 200);
		t.shootTxt = Obj("shootTxt", o, 0, 200);
		t.timerTxt = Obj("timerTxt", o, 150, 200);
		t.bugTxt = Obj("bugTxt", o, 0, 50);
		t.starTxt = Obj("starTxt", o, 150, 50);
		t.downCount = Count("downCount", t.downTxt);
		t.shootCount = Count("shootCount", t.shootTxt);
		t.timeCount = Count("timeCount", t.timerTxt);
		t.bugCount = Count("bugCount", t.bugTxt);
		t.starCount = Count("starCount", t.starTxt);
		t.star_1_txt = Count("star_1_txt", Obj("star_1", o, -150, -20));
		t.star_2_txt = Count("star_2_txt", Obj("star_2", o, 0, -20));
		t.star_3_txt = Count("star_3_txt", Obj("star_3", o, 150, -20));
		t.savefileNameTxt = Label("savefileNameTxt", o, -100, -120);
		t.loadfileNameTxt = Label("loadfileNameTxt", o, -100, -180);
		Button("saveBtn", o, tm, "save", 100, -120);
		Button("loadBtn", o, tm, "load", 100, -180);
		Button("closeBtn", o, tm, "optionClose", 200, 300);

		// The confirm panel: the message, its close button and, after a save, the play button.
		t.confirmPanel = Panel("confirmPanel", root, 2000, 0);
		t.script = Label("script", t.confirmPanel, 0, 50);
		t.playbtn = Button("playBtn", t.confirmPanel, tm, "gamePlay", -100, -100);
		Button("okBtn", t.confirmPanel, tm, "closeConfirm", 100, -100);
	}

	static UILabel Count(string name, GameObject parent)
	{
		UILabel l = Label(name, parent);
		l.text = "0";
		return l;
	}

	// A grid line: its cells, each a bubble sprite whose tap sets it.
	static GameObject Row(string name, int cells)
	{
		GameObject row = Obj(name, null, 0, 0, typeof(LineScript));
		for (int i = 1; i <= cells; i++)
		{
			GameObject cell = Obj("Sprite_" + i, row, 60 * i - 30 * cells - 30, 0, typeof(UISprite), typeof(BoxCollider), typeof(bubbleScript));
			cell.GetComponent<bubbleScript>().sprite = cell.GetComponent<UISprite>();
			cell.GetComponent<UISprite>().spriteName = "bubble_empty";
			Message(cell, null, "setBubbleClick");
		}
		return Prefab(row);
	}
}
