using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;
using static PlayTests;

// MainPlayScene, played from the start on stages of the test's own: each test writes stage 1 into a copy of Resources.
public class PlayTests
{
	// From the title to stage 1's popup and into play; the goal card closes within 3 s.
	const string Enter = PlayerRun.Enter + "tap singleBtn1\ntap playBtn\n";

	// A copy of the game's Resources with map/001.txt made of the mission, the star scores and the given rows.
	public static string Stage(string mission, string stars, params string[] rows)
	{
		string dir = PlayerRun.NewData();
		string from = Path.Combine(AppContext.BaseDirectory, "Resources");
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(dir, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		File.WriteAllText(Path.Combine(dir, "map", "001.txt"), Map(mission, stars, rows));
		return dir;
	}
	public static string Map(string mission, string stars, string[] rows)
	{
		string text = mission + "\n" + stars + "\n";
		for (int i = 0; i < 40; i++)
		{
			string[] v = (i < rows.Length ? rows[i] : "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] line = new string[i % 2 == 0 ? 11 : 10];
			for (int j = 0; j < line.Length; j++) line[j] = j < v.Length ? v[j] : "0";
			text += string.Join(",", line) + "\n";
		}
		return text + "\n";
	}

	public static string Run(string script, string resources, params (string, object)[] prefs)
	{
		(string, object)[] all = new (string, object)[prefs.Length + 1];
		all[0] = ("tutorialClear", 1);
		prefs.CopyTo(all, 1);
		return PlayerRun.Run(Enter + script + "quit\n", PlayerRun.Prefs(all), "en_US", resources);
	}
	// Into play on the stage: the output from the goal card's close on.
	public static string Play(string script, string resources, params (string, object)[] prefs)
	{
		return Section(Run("wait 3\n" + script, resources, prefs), "[panel] - Panel_ShowMode");
	}
	static float Y(string output, string name)
	{
		Match m = Regex.Match(output, Regex.Escape(name) + @" at -?[\d.]+,(-?[\d.]+)");
		Assert.True(m.Success, name + " not in:\n" + output);
		return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void StartShowsTheMapStarsGoalCardAndShotsThenTheCardClosesAndPlayBegins()
	{
		string output = Run("wait 1\nshow Panel_ShowMode\nshow Panel_UI_Top\nshow Panel_Mission\nshow parent\nwait 2\n" + Up + "show shootCount\n",
			Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[1000,2000,3000]", "1,2,3,4,1,2,3,4,1,2,3", "1,2,3,4,1,2,3,4,1,2"));
		string play = Section(output, "[scene] MainPlayScene");
		Assert.Contains("[panel] + Panel_ShowMode", play);
		Assert.Contains("label_1 at 0,0 text \"Shots : 19\"", play);
		Assert.Contains("label_2 at 0,0 text \"Bubbles : 21\"", play);
		Assert.Contains("modeImg at 0,100 sprite mode_2", play);
		Assert.Contains("star_1 at -130,0", play);
		Assert.Contains("star_3 at -30,0", play);
		Assert.Contains("shootCount at 0,-400 text \"19\"", play);
		Assert.Contains("Ball_0_3 at -132.3,", play);
		Assert.Contains("sprite bubble_4", Section(play, "Ball_0_3 at"));
		Assert.Equal(21, Regex.Matches(play, @"Ball_\d+_\d+ at").Count);
		Assert.Contains("shootCount at 0,-400 text \"18\"", Section(play, "[panel] - Panel_ShowMode"));
	}

	// Whatever colour the shot has (1 to 4), it lands between two bubbles of that colour, each with a partner: three pop.
	// What hung only from them falls (the colour 3 and 4 pairs carry a rock, the colour 1 and 2 ones a pair and a rock).
	[Fact]
	public void ShotFliesParksPopsThreeDropsTheUnlinkedBringsTheNextAndChangeSwaps()
	{
		string output = Run("wait 3\nshow Panel_shooter\nshow parent\nclick 240 600\nwait 0.2\nshow shooter\nwait 0.64\nshow bubblePanel\nwait 0.2\nshow parent\n" +
			"wait 2\nshow parent\nshow scoreLabel\nshow Panel_shooter\ntap changeBtn\nshow Panel_shooter\n",
			Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,12,1,12,2,12,12,12,12", "0,0,0,0,1,2", "0,0,0,3,3,0,4,4", "0,0,12,0,0,0,0,12"));
		string[] parents = Regex.Split(output, "\nparent at 0,0");
		Assert.Equal(19, Regex.Matches(parents[1], @"Ball_\d+_\d+ at").Count);
		Assert.InRange(Y(output, "\nshooter"), -380f, 0f);
		Assert.Equal(3, Regex.Matches(Section(output, "bubblePanel at 0,0"), "clearEffect\\(Clone\\) at .*\\n    txt at 0,0 text \"100\"").Count);
		Assert.Contains("ball_fall at", parents[2]);
		Assert.DoesNotContain("ball_fall", parents[3]);
		Assert.InRange(Regex.Matches(parents[3], @"Ball_\d+_\d+ at").Count, 10, 16);
		Assert.True(int.Parse(Regex.Match(output, "scoreLabel at -250,0 text \"(\\d+)\"").Groups[1].Value) >= 400);
		MatchCollection shooter = Regex.Matches(output, "shooter at 0,-400 sprite (bubble_\\d)"), next = Regex.Matches(output, "next at 199,-407 sprite (bubble_\\d)");
		Assert.Equal(3, shooter.Count);
		Assert.Equal(shooter[1].Groups[1].Value, next[2].Groups[1].Value);
		Assert.Equal(next[1].Groups[1].Value, shooter[2].Groups[1].Value);
	}

	// On the game's own stage 1, ten shots in a row each park and bring the next shooter.
	[Fact]
	public void TenShotsOnStage1EachParkAndBringTheNext()
	{
		string output = Run("wait 3\n" + string.Concat(new[] { 20, 460, 70, 410, 120, 360, 170, 310, 220, 270 }.Select(x => "click " + x + " 600\nwait 1.5\n")) + "show shootCount\n", null);
		Assert.Contains("shootCount at 0,-400 text \"19\"", output);
	}

	// NONE: the ceiling comes down a row every timeBeforeNewRoot + 1 shots (here 1: every second shot); the BUG goal is won once
	// the ladybug hanging from the popped pair falls. TIMER counts seconds down with the 60, 30 and 10 s warnings; STAR wins
	// with at least the asked stars.
	[Fact]
	public void NoneLowersTheCeilingBugAndStarGoalsWinTimerCountsDownWithWarnings()
	{
		string side = "click 400 600\nwait 1\nshow Ball_0_0\n";
		string none = Run("wait 3\n" + side + side + side + side + Up + "show Panel_UI_Top\nshow curCount\n",
			Stage("[\"NONE\",1,\"BUG\",1]", "[100,200,300]", "12,12,12,12,1,12,12,12,12,12,12", "0,0,0,0,1,12", "0,0,0,0,11"));
		float[] y = new float[4];
		string[] shots = Regex.Split(Section(none, "[panel] - Panel_ShowMode"), "\nBall_0_0");
		for (int i = 0; i < 4; i++) y[i] = Y("Ball_0_0" + shots[i + 1], "Ball_0_0");
		Assert.Equal(y[1], y[2]);
		Assert.Equal(y[2] - 57.6f, y[3], 1);
		Assert.Contains("ladyBug(Clone) at", Section(shots[4], "Panel_UI_Top at"));
		Assert.Contains("curCount at 350,593 text \"1\"", shots[4]);
		Assert.Contains("[panel] + Panel_Win", shots[4]);

		string timer = Run("wait 2.9\nshow shootCount\nwait 1\nshow TimeLectEffect(Clone)\nwait 30\nshow TimeLectEffect(Clone)\nwait 20\nshow TimeLectEffect(Clone)\n" + Up + "show Panel_Mission\n",
			Stage("[\"TIMER\",61,\"STAR\",2]", "[100,200,300]", "12,12,12,12,1,0,1,12,12,12,12"));
		Assert.Contains("shootCount at 0,-400 text \"61\"", timer);
		Assert.Contains("TimeLectEffect(Clone) at 0,300 sprite 60s", timer);
		Assert.Contains("TimeLectEffect(Clone) at 0,300 sprite 30s", timer);
		Assert.Contains("TimeLectEffect(Clone) at 0,300 sprite 10s", timer);
		string won = Section(timer, "sprite 10s");
		Assert.Contains("[panel] + Panel_Win", won);
		Assert.Contains("totalCount at 390,593 text \"/2\"", won);
		Assert.Contains("curCount at 350,593 text \"3\"", won);
	}

	// One shot clears the stage, a skull falling with it: stars, score and three stars are saved, clearLevel rises, a key for
	// the first three-star clear, a heart back and the skull; continue leads to stage 2's popup; the best score is read again
	// after a restart.
	[Fact]
	public void WinCountsStarsSavesScoreGivesKeyHeartSkullAndContinuesToTheNextStage()
	{
		string resources = Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,0,1,0,1,12,12,12,12", "0,0,0,9");
		string data = PlayerRun.Prefs(("tutorialClear", 1));
		string output = PlayerRun.Run(Enter + "wait 3\nprefs\n" + Up + "wait 4\nwait 5\nwait 3\nshow winPanel\nprefs\ntap continueBtn\nwait 6\nshow Panel_stageSelect\nquit\n", data, "en_US", resources);
		string win = Section(output, "[panel] + Panel_Win");
		Assert.Contains("[panel] + Panel_GetKey", win);
		Assert.Contains("[panel] - Panel_GetKey", win);
		Assert.Contains("score at 0,200 text \"19100\"", win);
		Assert.Equal(3, Regex.Matches(win, @"star_\d at .* sprite star_bg_fill played starAni").Count);
		foreach (string saved in new[] { "clearLevel = 1", "getScore = 19100,0,", "getStar = 0,3,0,", "key = 1", "skull = 1" })
			Assert.Contains(saved, win);
		MatchCollection hearts = Regex.Matches(output, @"myHeart = (\d+)");
		Assert.Equal(int.Parse(hearts[0].Groups[1].Value) + 1, int.Parse(hearts[1].Groups[1].Value));
		string next = Section(win, "[scene] levelSelect");
		Assert.Contains("[panel] + Panel_stageSelect", next);
		Assert.Contains("stage at 0,250 text \"LEVEL 2\"", next);

		string again = PlayerRun.Run("tap startBtn\nwait 1.5\ntap singleBtn1\nshow bestScore\nquit\n", data, "en_US", resources);
		Assert.Contains("bestScore at 0,100 text \"19100\"", again);
	}

	// After a first clear, the marker walks to the next stage, whose board shows that stage's own type.
	[Fact]
	public void NewlyReachedStageShowsItsOwnBoardType()
	{
		string resources = Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,0,1,0,1,12,12,12,12", "0,0,0,9");
		File.Copy(Path.Combine(resources, "map", "001.txt"), Path.Combine(resources, "map", "005.txt"), true);
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 4));
		string output = PlayerRun.Run("tap startBtn\nwait 1.5\ntap singleBtn5\ntap playBtn\nwait 3\n" + Up + "wait 12\ntap continueBtn\nwait 6\nshow singleBtn6\nquit\n", data, "en_US", resources);
		Assert.Contains("singleBtn6 at -197,337 sprite mode_board_4", output);
	}

	// Out of shots: 9 gold buys 5 more; out of them again, the offer's countdown runs out into the lose panel and retry leads
	// back to the stage's popup. Out of time: 11 more seconds for the last 9 gold; then without gold the gold popup opens, the
	// gold shop's close tries the continue again, and closing the offer ends the stage.
	[Fact]
	public void LoseOffersContinueForGoldWithMoreShotsOrSecondsElseTheGoldPopupThenTheLosePanelAndRetry()
	{
		string shots = Run("wait 3\n" + Up + "wait 2\ntap continueGameBtn\nwait 1\nshow shootCount\n" + Up + Up + Up + Up + Up + "wait 2\nshow continueTimeImg\nwait 14\n" +
			"tap replayBtn\nwait 6\nshow stage\nprefs\n", Stage("[\"SHOOT\",1,\"CLEAR\",1]", "[100,200,300]", "1,12,12,12,12,12,12,12,12,12,1"), ("myGold", 20));
		string[] lost = Regex.Split(Section(shots, "[panel] - Panel_ShowMode"), @"\[panel\] \+ Panel_Lose");
		Assert.Equal(3, lost.Length);
		Assert.Contains("[panel] + continuePanel", lost[1]);
		Assert.Contains("shootCount at 0,-400 text \"4\"", lost[1]);
		Assert.Contains("continueTimeImg at 0,100\n  Label at 0,0 text \"9\"", lost[2]);
		Assert.Contains("[panel] + losePanel", lost[2]);
		Assert.Contains("stage at 0,250 text \"LEVEL 1\"", Section(lost[2], "[scene] levelSelect"));
		Assert.Contains("myGold = 11", lost[2]);

		string time = Run("wait 9\ntap continueGameBtn\nwait 1\nshow shootCount\nwait 14\ntap continueGameBtn\nwait 1\ntap buyGoldBtn\nwait 1\ntap closeBtn\nwait 1\n" +
			"tap closeBtn\nwait 1\ntap closeContinueBtn\nwait 3\nprefs\n", Stage("[\"TIMER\",3,\"CLEAR\",1]", "[100,200,300]", "1,12,12,12,12,12,12,12,12,12,1"), ("myGold", 9));
		lost = Regex.Split(time, @"\[panel\] \+ Panel_Lose");
		Assert.Equal(3, lost.Length);
		Assert.Contains("shootCount at 0,-400 text \"9\"", lost[1]);
		string broke = Section(lost[2], "[panel] + continuePanel");
		Assert.Matches(@"^\[panel\] \+ continuePanel\s+\[panel\] - continuePanel\s+\[panel\] \+ Panel_notEnoughGold\s+\[panel\] - Panel_notEnoughGold\s+\[panel\] \+ Panel_gold\s+" +
			@"\[panel\] - Panel_gold\s+\[panel\] \+ Panel_notEnoughGold\s+\[panel\] - Panel_notEnoughGold\s+\[panel\] \+ continuePanel\s+\[panel\] \+ losePanel", broke);
		Assert.Contains("myGold = 0", broke);
	}

	// The back key or the phone's home button pauses; a shot waits; resume, sound and music saved off, exit asked and
	// cancelled, retry leads back to the stage's popup.
	[Fact]
	public void PauseByBackKeyOrHomeResumesSavesSoundAndMusicCancelsExitAndRetries()
	{
		string output = Run("wait 3\nkey Escape\nwait 0.5\nshow obj\n" + Up + "show shootCount\ntap resumeBtn\nwait 0.5\nbackground\nforeground\nwait 0.5\n" +
			"tap optionBtn\ntap bgmBtn\ntap soundBtn\nshow optionObj\ntap optionResumeBtn\nwait 0.5\nkey Escape\nwait 0.5\ntap menuBtn\nshow exitObj\ntap exitCancelBtn\n" +
			"show obj\ntap retryLevelBtn\ntap retryBtn\nwait 6\nshow stage\nprefs\n", Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "1,12,12,12,12,12,12,12,12,12,1"));
		string[] pauses = Regex.Split(Section(output, "[panel] - Panel_ShowMode"), @"\[panel\] \+ Panel_Pause");
		Assert.Equal(4, pauses.Length);
		Assert.Contains("obj at 0,0\n  resumeBtn at 0,150", pauses[1]);
		Assert.Contains("shootCount at 0,-400 text \"19\"", pauses[1]);
		Assert.Contains("[panel] - Panel_Pause", pauses[1]);
		Assert.Contains("bgmBtn at 100,50 sprite but_off\n  soundBtn at 100,-50 sprite but_off", pauses[2]);
		Assert.Contains("exitObj at 0,0", pauses[3]);
		Assert.Contains("obj at 0,0", Section(pauses[3], "exitObj"));
		string select = Section(pauses[3], "[scene] levelSelect");
		Assert.Contains("stage at 0,250 text \"LEVEL 1\"", select);
		Assert.Contains("bgm = 0", select);
		Assert.Contains("sound = 0", select);
	}
}

// The rules the play rests on, each on a board made for it.
public class PlayRulesTests
{
	// Two of a colour stay; the third pops all those linked, an iced one among them only cracks and stays.
	[Fact]
	public void ChainOfThreeOrMorePopsTwoStayIceCracks()
	{
		string output = Play(Up + "show bubblePanel\nshow scoreLabel\nshow Ball_2_4\n" + Up + "show bubblePanel\nshow parent\nshow scoreLabel\nshow Ball_2_4\nshow Panel_shooter\n",
			Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,12,1,0,12,12,12,12,12", "0,0,0,12", "0,0,0,0,101"));
		string[] shots = output.Split("bubblePanel at 0,0");
		Assert.Contains("Ball_0_5 at 0.8,", shots[1]);
		Assert.Contains("scoreLabel at -250,0 text \"0\"", shots[1]);
		Assert.Matches(@"\nBall_2_4 at -65.8,[\d.]+ sprite bubble_1\n  ice at 0,0 sprite bubble_99", shots[1]);
		Assert.DoesNotContain("Ball_", shots[2].Split("parent at")[0]);
		Assert.DoesNotContain("Ball_0_4", shots[2]);
		Assert.Contains("scoreLabel at -250,0 text \"300\"", shots[2]);
		Assert.Matches(@"\nBall_2_4 at -65.8,[\d.]+ sprite bubble_1[^\n]*\nPanel_shooter", shots[2]);
		Assert.Contains("Effect_Ice(Clone) at -65.8,", shots[2]);
	}

	// After a pop, what no longer hangs from the top row falls and scores (an iced bubble falls too, unscored), what still
	// hangs by a neighbour stays; the falling bubbles go once below the screen.
	[Fact]
	public void UnlinkedBubblesFallAndGoBelowTheScreenLinkedOnesStay()
	{
		string output = Play(Up + "show parent\nshow scoreLabel\nwait 2\nshow parent\n",
			Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "1,12,12,0,1,0,1,12,12,12,12", "0,0,0,12,0,0,12", "0,0,0,101"));
		string[] parents = output.Split("parent at 0,0");
		Assert.Matches(@"ball_fall at -?[\d.]+,-?[\d.]+ sprite bubble_12\n", parents[1]);
		Assert.Matches(@"ball_fall at -?[\d.]+,-?[\d.]+ sprite bubble_1\n    ice at", parents[1]);
		Assert.DoesNotContain("Ball_1_3", parents[1]);
		Assert.Contains("Ball_1_6 at", parents[1]);
		Assert.Contains("scoreLabel at -250,0 text \"400\"", parents[1]);
		Assert.DoesNotContain("ball_fall", parents[2]);
		Assert.Contains("Ball_1_6 at", parents[2]);
	}

	// A shot aimed up-left runs to the left wall, turns there and parks on the right.
	[Fact]
	public void ShotBouncesOffTheWallAndParksOnTheOtherSide()
	{
		string output = Play("click 40 300\n" + string.Concat(Enumerable.Repeat("wait 0.02\nshow shooter\n", 40)) + "wait 1\nshow bubblePanel\n",
			Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,12,12,12,12,12,12,12,1"));
		float[] x = Regex.Matches(output, @"\nshooter at (-?[\d.]+),").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		int wall = Array.IndexOf(x, x.Min());
		Assert.Equal(-331.8f, x[wall]);
		Assert.True(x.Take(wall + 1).SequenceEqual(x.Take(wall + 1).OrderByDescending(v => v)));
		Assert.True(x[wall + 1] > x[wall]);
		Assert.Matches(@"bubblePanel at 0,0\s+Ball_1_\d+ at \d", output);
	}

	// The board left with obstacles only: STAR wins with the asked stars and loses short of them, BUG loses with a ladybug
	// still owed, both without the offer to continue; bubbles past the line lose at once, without it too.
	[Fact]
	public void WinOrLoseByStarsBugsOwedAndTheLine()
	{
		Assert.Contains("[panel] + Panel_Win", Play(Up, Stage("[\"SHOOT\",20,\"STAR\",2]", "[100,200,500]", "12,12,12,12,1,0,1,12,12,12,12")));
		string shortOfStars = Play(Up + "wait 5\n", Stage("[\"SHOOT\",20,\"STAR\",2]", "[100,400,500]", "12,12,12,12,1,0,1,12,12,12,12"));
		Assert.Contains("[panel] + Panel_Lose", shortOfStars);
		Assert.DoesNotContain("Panel_Win", shortOfStars);
		string owed = Play(Up + "show Panel_Mission\nwait 5\n", Stage("[\"SHOOT\",20,\"BUG\",2]", "[100,200,300]", "12,12,12,12,1,12,12,12,12,12,12", "0,0,0,0,1,12", "0,0,0,0,11"));
		Assert.Contains("[panel] + Panel_Lose", owed);
		Assert.Contains("curCount at 350,593 text \"1\"", owed);
		foreach (string lost in new[] { shortOfStars, owed })
		{
			Assert.Contains("[panel] + losePanel", lost);
			Assert.DoesNotContain("continuePanel", lost);
		}

		string rocks = "12,12,12,12,12,12,12,12,12,12,12";
		string line = Play(string.Concat(Enumerable.Repeat(Up, 14)) + "wait 3\nshow Panel_Lose\n", Stage("[\"NONE\",1,\"CLEAR\",1]", "[100,200,300]",
			rocks.Substring(3) + ",1", rocks.Substring(3), rocks, rocks.Substring(3), rocks));
		Assert.Contains("[panel] + Panel_Lose\n[panel] + losePanel", line);
		Assert.DoesNotContain("continuePanel", line.Split("Panel_Lose at")[0]);
	}
}
