// The scene table's Google Play parts: the cloud-save panel (levelSelect and Dungeon), the friends' icons on
// levelSelect's map and the list of the players on one stage, MainPlayScene's review prompt.
using UnityEngine;

public static partial class Scenes
{
	static void LevelSelectGooglePlay(MenuManager m, GameObject root)
	{
		// A friend's icon on the map; a tap lists the players on its stage.
		m.friendPrefab = Prefab(FriendIcon("friendIcon", "onClick"));

		GameObject players = Panel("Panel_players", root, 5000, 0, typeof(Panel_players));
		Panel_players pp = players.GetComponent<Panel_players>();
		pp.stage = Label("stage", players, 0, 300);
		pp.exitBtn = Button("exitBtn", players, players, "close", 200, 300);
		pp.spring = Obj("scroll", players, 0, 0, typeof(SpringPanel)).GetComponent<SpringPanel>();
		pp.spring.enabled = false;
		pp.grid = Obj("grid", pp.spring.gameObject, 0, 600, typeof(UIGrid)).GetComponent<UIGrid>();
		pp.grid.arrangement = UIGrid.Arrangement.Vertical;
		pp.grid.cellHeight = 100;
		pp.prefab = Prefab(FriendIcon("player", null));
	}

	// The cloud-save panel with its buttons, backup date, spinner and close button (levelSelect and Dungeon).
	static GameObject SavePanel(GameObject root)
	{
		GameObject panel = Panel("Panel_SaveData", root, 1000, -3000, typeof(Panel_SaveData));
		Panel_SaveData sd = panel.GetComponent<Panel_SaveData>();
		sd.saveBtn = Button("saveBtn", panel, panel, "saveData", -100, -100);
		sd.loadBtn = Button("loadBtn", panel, panel, "loadData", 100, -100);
		sd.date = Label("date", panel, 0, 100);
		sd.loading = Obj("loading", panel, 0, 0, typeof(UISprite), typeof(Animation));
		Button("closeBtn", panel, panel, "close", 200, 250);
		return panel;
	}

	// An icon with the player's picture and name (the label "name"), as the map and the players list show it.
	static GameObject FriendIcon(string name, string onTap)
	{
		GameObject g = Obj(name, null, 0, 0, typeof(UISprite), typeof(BoxCollider), typeof(FriendIcon));
		FriendIcon f = g.GetComponent<FriendIcon>();
		f.textrue = Add<UITexture>("picture", g);
		f.nametxt = Label("name", g, 0, -40);
		f.point = Add<UISprite>("point", g);
		f.countBg = Add<UISprite>("countBg", g, 30, 30);
		f.countLabel = Label("countLabel", f.countBg.gameObject);
		if (onTap != null) Message(g, null, onTap);
		return g;
	}

	// The review prompt Panel_Win opens over the play scene once it has moved itself away.
	static GameObject ReviewPanel(GameObject root)
	{
		GameObject g = Panel("Panel_Review", root, 0, 0, typeof(Panel_Review));
		Button("writeReviewBtn", g, g, "writeReview", 0, -100);
		Button("closeBtn", g, g, "close", 200, 250);
		return g;
	}
}
