using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

public class LevelSelectTests
{

	[Fact]
	public void MapDrawsClearedStagesWithStarsTheMarkerAndScrollsToIt()
	{
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 12), ("getStar", "0,3,2,1,"));
		string output = PlayerRun.Run(Enter + "show btns\nshow curPoint\nshow scrollMap\nquit\n", data);
		Assert.Contains("[panel] - Panel_loading", output);
		string btns = Section(output, "btns at");
		Assert.Contains("singleBtn13 at 67,660", btns);
		Assert.DoesNotContain("singleBtn14", btns);
		Assert.Equal(3, Regex.Matches(Section(btns, "singleBtn1 ").Split("singleBtn2 ")[0], "star at").Count);
		Assert.Equal(2, Regex.Matches(Section(btns, "singleBtn2 ").Split("singleBtn3 ")[0], "star at").Count);
		Assert.Contains("curPoint at 67,675", output);
		Assert.Contains("scrollMap at 0,-282", output);
	}

	[Fact]
	public void DraggingTheMapBringsAClearedStageBackInReachAndTheMapStandsOnTheScreensBottomEdge()
	{
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 22));
		string output = PlayerRun.Run(Enter + "tap singleBtn10\ndrag 300\ntap singleBtn10\nshow stage\ntap closeBtn\nwait 1\ndrag -300\nshow scrollMap\nquit\n", data);
		Assert.Contains("no button singleBtn10", output);
		Assert.Contains("stage at 0,250 text \"LEVEL 10\"", output);
		Assert.Contains("scrollMap at 0,-669", Section(output, "[panel] - Panel_stageSelect"));

		string top = PlayerRun.Run(Enter + "tap singleBtn12\nshow stage\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 11)));
		Assert.Contains("stage at 0,250 text \"LEVEL 12\"", top);
	}

	[Fact]
	public void TopBarCountsHeartsBackAndStartingAStageSpendsOne()
	{
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 7), ("skull", 2), ("myHeart", 3), ("maxHeart", 5), ("lastHeartChargeTime", PlayerRun.Now() - 1000));
		string output = PlayerRun.Run(Enter + "show topPanel\ntap singleBtn1\ntap playBtn\nwait 0.1\nprefs\nquit\n", data);
		Assert.Contains("gold at -50,0 text \"7\"", output);
		Assert.Contains("skull at 80,0 text \"2\"", output);
		Assert.Contains("heart at -180,0 text \"4\"", output);
		Assert.Matches("heartTime at -180,-30 text \"1[23]:[0-5][0-9]\"", output);
		Assert.Contains("[scene] MainPlayScene", output);
		Assert.Contains("myHeart = 3", Section(output, "[scene] MainPlayScene"));
	}

	[Fact]
	public void StagePopupShowsLevelScoreModeAndOnlyItsOwnStarsAndNoHeartOpensTheShop()
	{
		string scores = string.Join(",", Enumerable.Range(0, 301).Select(i => i == 2 ? "4321" : "0"));
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 5), ("getStar", "0,3,0,1,"), ("getScore", scores), ("myHeart", 1), ("lastHeartChargeTime", PlayerRun.Now()));
		string output = PlayerRun.Run(Enter + "tap singleBtn1\ntap closeBtn\nwait 1\ntap singleBtn3\nshow Panel_stageSelect\ntap closeBtn\nwait 1\nprefs\nquit\n", data);
		string popup = Section(output, "Panel_stageSelect at");
		Assert.Contains("text \"LEVEL 3\"", popup);
		Assert.Contains("bestScore at 0,100 text \"4321\"", popup);
		Assert.Contains("mission at 0,0 sprite mode_1", popup);
		Assert.Contains("star_1 at -80,180 sprite star_bg_fill", popup);
		Assert.Contains("star_2 at 0,180 sprite star_bg__bg", popup);
		Assert.Contains("star_3 at 80,180 sprite star_bg__bg", popup);
		Assert.Contains("[panel] - Panel_stageSelect", Section(output, "Panel_stageSelect at"));

		string none = PlayerRun.Run(Enter + "tap singleBtn1\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("myHeart", 0), ("lastHeartChargeTime", PlayerRun.Now())));
		Assert.Contains("[panel] + Panel_buyHeart", none);
		Assert.DoesNotContain("Panel_stageSelect", none);
	}

	[Fact]
	public void StarGoalStageShowsItsOwnDescriptionAfterABugGoalStage()
	{
		string output = PlayerRun.Run(Enter + "tap singleBtn4\ntap closeBtn\nwait 1\ntap singleBtn6\nshow Panel_stageSelect\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 9)));
		Assert.Contains("mission at 0,0 sprite mode_2-2", output);
		Assert.Contains("label_1 at 0,0 text \"Pop all the bubbles!\"", output);
	}

	[Fact]
	public void HeartShopFillsForTenGoldRaisesTheMaximumForAHundredAndSaysWhenGoldIsShort()
	{
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 150), ("myHeart", 2), ("lastHeartChargeTime", PlayerRun.Now()));
		string output = PlayerRun.Run(Enter + "tap heartBtn\ntap heartFill\nprefs\ntap closeBtn\nwait 1\ntap heartBtn\ntap maxPlus\nprefs\ntap maxPlus\nquit\n", data);
		string[] steps = output.Split("bgm = 1");
		Assert.Contains("myGold = 140", steps[1]);
		Assert.Contains("myHeart = 5", steps[1]);
		Assert.Contains("myGold = 40", steps[2]);
		Assert.Contains("maxHeart = 6", steps[2]);
		Assert.Contains("myHeart = 6", steps[2]);
		Assert.Contains("[panel] + Panel_notEnoughGold", steps[2]);
	}

	[Fact]
	public void InterstitialShowsOnceFourPanelsWereOpenedPastStageEleven()
	{
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 11));
		string open = "tap StarCollection\nwait 0.6\nkey Escape\n";
		string output = PlayerRun.Run(Enter + open + open + open + "show hud\n" + open + "quit\n", data);
		Assert.DoesNotContain("[ad] interstitial shown", output.Split("hud at")[0]);
		Assert.Single(Regex.Matches(output, @"\[ad\] interstitial shown"));
	}

	[Fact]
	public void BackKeyClosesAnOpenPopupFirstThenTogglesTheExitDialog()
	{
		string output = PlayerRun.Run(Enter + "tap singleBtn1\nkey Escape\nkey Escape\nkey Escape\nquit\n", PlayerRun.Prefs(("tutorialClear", 1)));
		string after = Section(output, "[panel] + Panel_stageSelect");
		Assert.Contains("[panel] - Panel_stageSelect", after.Split("[panel] + Panel_quit")[0]);
		Assert.Contains("[panel] - Panel_quit", Section(after, "[panel] + Panel_quit"));
	}
}
