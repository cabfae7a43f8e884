using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

public class GooglePlayTests
{
	const string Enter = "wait 0.1\n" + PlayerRun.Enter;
	static readonly string[] Alice = { "--name", "Alice", "--id", "p1000000123456" };

	static string Map(int clearLevel, string stars) { return PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", clearLevel), ("getStar", stars)); }

	[Fact]
	public void SignInShowsThePlayerOnTheRingAndSigningOutFromAGooglePlayScreenBringsTheShortRing()
	{
		string output = PlayerRun.Run(Enter + "tap optionMenuBtn\nshow Btns\nshow curPoint\ntap achievementBtn\ndialog no\nshow Btns\ntap googlePlayBtn\nwait 0.1\nshow Btns\nprefs\nquit\n", Map(3, ""), "en_US", null, Alice);
		Assert.Contains("[google play] signed in as Alice", output.Split("[scene] levelSelect")[0]);
		string[] steps = output.Split("Btns at");
		Assert.Contains("googlePlayBtn at 0,0", steps[1]);
		Assert.Contains("achievementBtn at 329,87", steps[1]);
		Assert.Contains("cloudBtn at 0,120", steps[1]);
		Assert.Contains("name at 0,40 text \"Alice\"", steps[1]);
		Assert.Contains("[google play] signed out", steps[1]);
		Assert.Contains("googlePlayBtn at 329,87", steps[2]);
		Assert.Contains("achievementBtn at 0,0", steps[2]);
		Assert.Contains("cloudBtn (inactive)", steps[2]);
		Assert.Contains("[google play] signed in as Alice", steps[2]);
		Assert.Contains("achievementBtn at 329,87", steps[3]);
		Assert.Contains("googlePlayAuth = connected", steps[3]);
	}

	[Fact]
	public void AchievementsUnlockedInPlayReachTheRewardListOnceAndIncrementsAddUp()
	{
		string box = "tap keyShopBtn\nwait 0.5\ntap btn_{0}\nwait 2\ntap reselectBtn\nwait 1\n";
		string output = PlayerRun.Run(Enter + string.Format(box, 1) + string.Format(box, 2) + "show rewardBtn\ntap rewardBtn\nwait 0.5\nshow grid\ntap optionMenuBtn\ntap achievementBtn\nprefs\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("key", 2)));
		Assert.Single(Regex.Matches(output, "achievement unlocked: ACHIEVEMENT_ID_18"));
		Assert.Contains("rewardBtn at 320,315", output);
		string list = Section(output, "grid at");
		Assert.Contains("name at 0,15 text \"ACHIEVEMENT_ID_17\"", list);
		Assert.Contains("name at 0,15 text \"ACHIEVEMENT_ID_18\"", list);
		Assert.DoesNotContain("list_2", list);
		Assert.Contains("ACHIEVEMENT_ID_17 (unlocked), ACHIEVEMENT_ID_18 (unlocked), ACHIEVEMENT_ID_19 (2/20)", list);
		Assert.Contains("achievementComplete = ACHIEVEMENT_ID_17,ACHIEVEMENT_ID_18,", list);
	}

	[Fact]
	public void LeaderboardShowsTheSubmittedStarsAndFriendsOnTheStageBoardSitOnTheMapAndListByStage()
	{
		string data = Map(12, "0,3,2,1,");
		Directory.CreateDirectory(Path.Combine(data, "google_play"));
		File.WriteAllText(Path.Combine(data, "google_play", "leaderboards.json"), @"{
			""YOUR_LEADERBOARD_STAGE_ID"": [
				{ ""playerId"": ""p2000000222222"", ""playerName"": ""Bob"", ""timeSpan"": ""ALL_TIME"", ""score"": 5, ""time"": 0 },
				{ ""playerId"": ""p3000000333333"", ""playerName"": ""Carol"", ""timeSpan"": ""ALL_TIME"", ""score"": 5, ""time"": 0 },
				{ ""playerId"": ""p4000000444444"", ""playerName"": ""Dan"", ""timeSpan"": ""ALL_TIME"", ""score"": 12, ""time"": 0 } ],
			""YOUR_LEADERBOARD_RANKING_ID"": [
				{ ""playerId"": ""p2000000222222"", ""playerName"": ""Bob"", ""timeSpan"": ""ALL_TIME"", ""score"": 40, ""time"": 0 } ] }");
		string output = PlayerRun.Run(Enter + "tap optionMenuBtn\ntap leaderBoardBtn\ndialog yes\nshow FriendIcon_5\nshow curPoint\ntap FriendIcon_5\nshow Panel_players\ntap exitBtn\nquit\n", data, "en_US", null, Alice);
		Assert.Contains("[google play] leaderboard YOUR_LEADERBOARD_RANKING_ID: 1. Bob 40, 2. Alice 6", output);
		Assert.Contains("FriendIcon_5 at -198,406", output);
		Assert.Contains("countLabel at 0,0 text \"2\"", output);
		// Dan is on the player's own stage: the player's marker steps aside.
		Assert.Contains("curPoint at 37,675", output);
		string list = Section(output, "Panel_players at 0,0");
		Assert.Contains("stage at 0,300 text \"LEVEL 6\"", list);
		Assert.Contains("name at 0,-40 text \"Bob\"", list);
		Assert.Contains("name at 0,-40 text \"Carol\"", list);
		Assert.DoesNotContain("Dan", list);
		Assert.Contains("[panel] - Panel_players", list);
	}

	[Fact]
	public void CloudSaveIsRestoredByASecondCopyAndTheRestoreCanBeDeclined()
	{
		string saves = PlayerRun.NewData();
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 12), ("getStar", "0,3,2,1,"), ("myGold", 777), ("maxHeart", 7));
		string save = "tap optionMenuBtn\ntap cloudBtn\nwait 0.5\ntap saveBtn\nwait 0.1\nshow date\n";
		string first = PlayerRun.Run(Enter + save + "tap loadBtn\ndialog no\nshow loading\nprefs\nquit\n", data, "en_US", null, "--saves", saves);
		Assert.Matches("date at 0,100 text \"Last backup : [0-9.]+ [0-9:]+\"", first);
		Assert.Contains("LEVEL : 12", first);
		Assert.Contains("loading (inactive)", Section(first, "[dialog] No"));
		Assert.Contains("myGold = 777", Section(first, "[dialog] No"));

		string second = PlayerRun.Run("wait 0.1\ndialog yes\nwait 0.1\nshow totalStar\nprefs\nquit\n", PlayerRun.NewData(), "en_US", null, "--saves", saves);
		Assert.Contains("[dialog] Continue", second);
		string restored = Section(second, "[dialog] Yes");
		Assert.Contains("[scene] levelSelect", restored);
		Assert.Contains("totalStar at -200,120 text \"6\"", restored);
		Assert.Contains("clearLevel = 12", restored);
		Assert.Contains("myGold = 777", restored);
		Assert.Contains("maxHeart = 7", restored);
		Assert.DoesNotContain("maxheart", restored);
	}

	[Fact]
	public void RestoringASaveWithoutStarsEmptiesTheStarCount()
	{
		string saves = PlayerRun.NewData();
		PlayerRun.Run(Enter + "tap optionMenuBtn\ntap cloudBtn\nwait 0.5\ntap saveBtn\nwait 0.1\nquit\n", Map(12, ""), "en_US", null, "--saves", saves);
		string output = PlayerRun.Run("wait 0.1\ndialog no\n" + Enter + "show totalStar\ntap optionMenuBtn\ntap cloudBtn\nwait 0.5\ntap loadBtn\ndialog yes\nwait 0.1\nshow totalStar\nquit\n", Map(3, "0,3,3,3,"), "en_US", null, "--saves", saves);
		Assert.Contains("totalStar at -200,120 text \"9\"", output);
		Assert.Contains("totalStar at -200,120 text \"0\"", Section(output, "[dialog] Yes"));
	}

	[Fact]
	public void SavePanelStopsItsSpinnerWhenTheLoadFindsNoSaveOrTheSaveFails()
	{
		string output = PlayerRun.Run(Enter + "tap optionMenuBtn\ntap cloudBtn\nwait 0.5\ntap loadBtn\nshow loading\ntap achievementBtn\ndialog no\ntap saveBtn\nwait 0.1\nshow loading\nquit\n", Map(3, ""));
		Assert.Contains("loading (inactive)", output.Split("[google play] signed out")[0]);
		Assert.Contains("loading (inactive)", Section(output, "[google play] signed out"));
	}

	[Fact]
	public void BannerComesWithTheExitDialogAndTheNextInterstitialLoadsWhenOneCloses()
	{
		string open = "tap keyShopBtn\nwait 0.5\n";
		string output = PlayerRun.Run(Enter + "key Escape\nkey Escape\n" + open + open + open + open + "key Escape\nquit\n", Map(11, ""));
		string map = Section(output, "[scene] levelSelect");
		Assert.Contains("[ad] interstitial loaded", map.Split("[panel] + Panel_quit")[0]);
		Assert.Contains("[ad] banner 1 shown", map.Split("[panel] + Panel_quit")[0]);
		Assert.Contains("[ad] banner 1 hidden", map.Split("[panel] - Panel_quit")[0]);
		Assert.Contains("[ad] interstitial shown\n[ad] interstitial closed\n[ad] interstitial loaded", output.Replace("\r", ""));
	}

	[Fact]
	public void LeavingTheGameSetsTheHeartsFullAlarmOrTheDayLongOneAndComingBackClearsIt()
	{
		string data = PlayerRun.Prefs(("tutorialClear", 1), ("myHeart", 2), ("myGold", 10), ("lastHeartChargeTime", PlayerRun.Now()));
		string output = PlayerRun.Run(Enter + "background\nforeground\nwait 1\ntap heartBtn\ntap heartFill\nbackground\nforeground\nquit\n", data);
		string[] alarms = Section(output, "[scene] levelSelect").Split("[alarm] in ");
		Assert.Equal(3, alarms.Length);
		Assert.Matches("^2[67][0-9]{2} s: .* / Your hearts are full!", alarms[1]);
		Assert.Contains("[alarm] cleared", alarms[1]);
		Assert.StartsWith("86400 s: ", alarms[2]);
		Assert.Contains("[alarm] cleared", alarms[2]);

		string off = PlayerRun.Run(Enter + "background\nforeground\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("date", "2020/01/01"), ("notify", 0)));
		Assert.DoesNotContain("[alarm] in", off);
	}

	// Stage 15 won at one shot, from a map already cleared to 14.
	static string Win15(string script, params (string, object)[] prefs)
	{
		string resources = PlayTests.Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,0,1,0,1,12,12,12,12", "0,0,0,9");
		File.Copy(Path.Combine(resources, "map", "001.txt"), Path.Combine(resources, "map", "0015.txt"), true);
		var all = new System.Collections.Generic.List<(string, object)> { ("tutorialClear", 1), ("clearLevel", 14) };
		all.AddRange(prefs);
		return PlayerRun.Run("tap startBtn\nwait 1.5\ntap singleBtn15\ntap playBtn\nwait 3\nclick 240 600\nwait 13\n" + script + "quit\n", PlayerRun.Prefs(all.ToArray()), "en_US", resources);
	}

	[Fact]
	public void ShareGivesTheSlotsRewardAndTheFifteenthStageAsksForAReview()
	{
		string output = Win15("tap shareBtn\nprefs\ntap continueBtn\nwait 0.5\ntap writeReviewBtn\nwait 0.1\nprefs\n");
		string shared = Section(output, "[share] ");
		Assert.Contains("myItem_1 = 1", shared);
		Assert.Contains("shareItemNum = 2", shared);
		string review = Section(shared, "[panel] + Panel_Review");
		Assert.Contains("[rating page] ", review);
		Assert.Contains("[scene] levelSelect", review);
		Assert.Contains("isReview = 1", review);
	}

	[Fact]
	public void ShareWithinTwelveHoursGivesNothingAndClosingTheReviewLeavesItUnanswered()
	{
		string output = Win15("tap shareBtn\nprefs\ntap continueBtn\nwait 0.5\ntap closeBtn\nwait 0.1\nprefs\n", ("shareItem_1_time", PlayerRun.Now() - 43000));
		string shared = Section(output, "[share] ");
		Assert.Contains("myItem_1 = 0", shared);
		Assert.Contains("shareItemNum = 1", shared);
		string review = Section(shared, "[panel] + Panel_Review");
		Assert.DoesNotContain("[rating page]", review);
		Assert.Contains("[scene] levelSelect", review);
		Assert.DoesNotContain("isReview", review);
	}
}
