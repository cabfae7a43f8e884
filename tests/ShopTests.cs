/*
 * Each shop test starts a player at the map from saved values it writes itself and reads back both
 * what the panels show and the "prefs" listings. Most tests run the player in a separate process
 * through PlayerRun.Run, where the store never pays. Prefs splits the output on "\ncatLevel = ",
 * so entry 0 is everything before the first listing and entry n runs from the n-th listing's
 * catLevel value up to the next listing. PaidPurchaseTests instead plays inside the test process
 * with Here, switches the store to pay first, and reads PlayerPrefs directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

public class ShopTests
{
	/// <summary>
	/// Opens the option ring, taps its options button, and waits half a second before the next
	/// command.
	/// </summary>
	const string Options = "tap optionMenuBtn\ntap optionBtn\nwait 0.5\n";

	// The n-th "prefs" listing from its catLevel value on, up to the next listing.
	static string Prefs(string output, int n) { return output.Split("\ncatLevel = ")[n]; }
	/// <summary>
	/// Builds a getStar value with a leading 0 and then three stars for each stage, e.g. Stars(2) =
	/// "0,3,3,"; stage 1 sits at the second entry, as the saved "getStar = 0,3,0," after a stage 1
	/// clear shows.
	/// </summary>
	static string Stars(int stages) { return "0," + string.Concat(Enumerable.Repeat("3,", stages)); }

	[Fact]
	public void AnUnpaidPurchaseOfAPackSaysItFailedAndGivesNothingAndTheBackKeyClosesTheItemShop()
	{
		// Both the gold pack and the item pack are bought in a process of their own, where the
		// store is not switched on, so both report "not paid".
		string output = PlayerRun.Run(Enter + "tap goldBtn\ntap buyGold1\nshow Panel_buyComplete\ntap okBtn\ntap Panel_gold/closeBtn\nwait 1\n"
			+ "tap shopBtn\nwait 0.5\ntap buyItem3\nprefs\nkey Escape\nwait 0.5\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 7)));
		Assert.Contains("[purchase] gold_22: not paid", output);
		Assert.Contains("label_0 at 0,0 text \"Purchase failed.\"", Section(output, "Panel_buyComplete at"));
		Assert.Contains("[purchase] thunder_10: not paid", output);
		// The first listing is taken after the failed item buy, so gold must still be the seeded 7
		// and no myItem_3 may exist; the Escape that follows closes the item shop without ever
		// reaching the exit panel.
		Assert.Contains("myGold = 7", Prefs(output, 1));
		Assert.DoesNotContain("myItem_3", Prefs(output, 1));
		Assert.Contains("[panel] - Panel_Shop", Prefs(output, 1));
		Assert.DoesNotContain("Panel_quit", output);
	}

	[Fact]
	public void SkullsAreBoughtWithGoldOnTheirTabAndShortGoldOpensTheGoldOffer()
	{
		// Seeded with 35 gold: the confirmed third skull pack costs 30 (35 to 5) and raises skulls
		// from none to 8; the second pack, tried with the 5 left, must open the gold offer and
		// leave skulls at 8.
		string output = PlayerRun.Run(Enter + "tap shopBtn\nwait 0.5\ntap skullShopBtn\nshow Panel_Shop\ntap buySkul3\nshow confirm\ntap Panel_Shop/confirm/okBtn\n"
			+ "tap itemShopBtn\nshow skullShopBtn\ntap exitBtn\nwait 0.5\nprefs\ntap shopBtn\nwait 0.5\ntap skullShopBtn\ntap buySkul2\nprefs\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 35)));
		string shop = Section(output, "Panel_Shop at");
		Assert.Contains("skullShopBtn at 100,300 sprite but_shop_tab_2", shop);
		// On the skull tab the item buttons are moved off-screen to x -1000 while the skull
		// buttons sit at x 0.
		Assert.Contains("btns at -1000,-15", shop);
		Assert.Contains("btns_skull at 0,-15", shop);
		Assert.StartsWith("confirm at 0,0\n", Section(output, "confirm at"));
		Assert.Contains("skullShopBtn at 100,300 sprite but_shop_tab_1", output);
		// The shop only closes after the tab has gone back to tab_1 and exitBtn has been tapped.
		Assert.Contains("[panel] - Panel_Shop", Section(output, "sprite but_shop_tab_1"));
		Assert.Contains("myGold = 5", Prefs(output, 1));
		Assert.Contains("skull = 8", Prefs(output, 1));
		Assert.Contains("[panel] + Panel_notEnoughGold", Prefs(output, 1));
		Assert.Contains("skull = 8", Prefs(output, 2));
	}

	[Fact]
	public void CatLevelsUpForSkullsUnlocksTheBombAtFiveAndSendsAShortPlayerToTheSkullShop()
	{
		// Starting at level 3 with 17 skulls, two level-ups reach Lv.5 and spend all 17; the third
		// tap, now with no skulls, must show notEnoughSkull, and buySkullBtn then opens the shop
		// on its skull tab.
		string output = PlayerRun.Run(Enter + "tap catBtn\nwait 0.5\ntap levelUpBtn\nwait 0.6\ntap levelUpBtn\nwait 4\nshow Panel_LevelUp\nprefs\n"
			+ "tap levelUpBtn\nwait 0.1\ntap buySkullBtn\nwait 0.5\nshow skullShopBtn\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("skull", 17), ("catLevel", 3)));
		string panel = Section(output, "Panel_LevelUp at");
		Assert.Contains("currentCatLevel at 0,0 text \"Lv.5\"", panel);
		Assert.Contains("reqSkullCount at 0,0 text \"10\"", panel);
		Assert.Contains("bombImg_1 at -290,-314 played bomb_shake", panel);
		Assert.Contains("bomb_ani at -561,-424 sprite boom_2", panel);
		Assert.Contains("checkBox2 at 0,0 sprite level_meter_on", panel);
		// Prefs(output, 1) begins right after "catLevel = ", so the saved level is the first thing
		// in it.
		Assert.StartsWith("5\n", Prefs(output, 1));
		Assert.Contains("skull = 0", Prefs(output, 1));
		Assert.Contains("[panel] + notEnoughSkull", Prefs(output, 1));
		Assert.Contains("[panel] + Panel_Shop", Prefs(output, 1));
		Assert.Contains("skullShopBtn at 100,300 sprite but_shop_tab_2", Prefs(output, 1));
	}

	[Fact]
	public void RouletteSpinsOnceADayAndKeepsItsPrize()
	{
		// A saved date of 2000/01/01 lies in the past, so the wheel may spin; the second tap two
		// seconds later finds the button inactive, and the prize is checked as a fixed one because
		// Run always starts the player with GAME_SEED 1.
		string output = PlayerRun.Run(Enter + "tap roulletBtn\nwait 0.5\ntap btn\nwait 2\ntap btn\nwait 5\nshow Panel_Roullet\nprefs\ntap Panel_Roullet/exitBtn\nwait 1\nshow roulletBtn\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("date", "2000/01/01"), ("dailyEvent", 3)));
		string wheel = Section(output, "Panel_Roullet at");
		Assert.Contains("itemImg at 0,0 sprite roullette_item_6", wheel);
		Assert.Contains("itemTxt at 0,-60 text \"+ 1\"", wheel);
		Assert.Contains("btn (inactive)", wheel);
		Assert.Contains("dailyEvent = 6", Prefs(output, 1));
		Assert.Contains("myGold = 1", Prefs(output, 1));
		// After the spin the saved date becomes today's local date, formatted the same way this
		// line formats it.
		Assert.Contains("date = " + DateTime.Now.ToString("yyyy/MM/dd"), Prefs(output, 1));
		Assert.Contains("roulletBtn at -1000,0", output);

		// Seeded with today's date, the wheel button stays off-screen at x -1000 and tapping it
		// finds no button.
		string again = PlayerRun.Run(Enter + "show roulletBtn\ntap roulletBtn\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("date", DateTime.Now.ToString("yyyy/MM/dd")), ("dailyEvent", 8)));
		Assert.Contains("roulletBtn at -1000,0", again);
		Assert.Contains("no button roulletBtn", again);
	}

	[Fact]
	public void BookGrantsTheRewardsOfNewlyReachedSlotsOnceAndTurnsPages()
	{
		// Fourteen stages at three stars each: opening the book and confirming grants myItem_0;
		// the second listing, taken after turning the pages and closing, still shows 1, so none of
		// that grants it again.
		string output = PlayerRun.Run(Enter + "show newImg\ntap StarCollection\nwait 1\nshow Panel_Book\ntap Panel_Book/getPanel/okBtn\nwait 0.1\nprefs\n"
			+ "tap nextBtn\nwait 1\nshow Panel_Book\ntap prevBtn\nwait 1\ntap Panel_Book/closeBtn\nwait 1\nshow newImg\nprefs\nquit\n", PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 14), ("getStar", Stars(14))));
		Assert.StartsWith("newImg at 30,30\n", Section(output, "newImg at"));
		string page = Section(output, "Panel_Book at");
		Assert.Contains("collection_3 at -150,0 sprite book_collection_window_3", page);
		Assert.Contains("collection_4 at 0,0 sprite book_collection_window_4", page);
		Assert.Contains("getCount at 0,-50 text \"x1\"", page);
		Assert.Contains("starCountTxt at 0,100 text \"15\"", page);
		Assert.Contains("checkedStar = 36", Prefs(output, 1));
		Assert.Contains("myItem_0 = 1", Prefs(output, 1));
		// Taken after nextBtn, so the label shows the second of six pages.
		Assert.Contains("pageLabel at 0,-300 text \"2/6\"", Prefs(output, 1));
		Assert.Contains("text \"81\"", Section(Prefs(output, 1), "collection_0"));
		Assert.Contains("newImg (inactive)", Prefs(output, 1));
		Assert.Contains("myItem_0 = 1", Prefs(output, 2));
	}

	[Fact]
	public void BookPastItsLastThresholdStillShowsTheReachedSlots()
	{
		// A run far past the book's last threshold with 141 three-star stages; the book still
		// draws its first slot and raises collectionCount from 49 to 51.
		string output = PlayerRun.Run(Enter + "tap StarCollection\nwait 1\nshow collection_0\nprefs\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("clearLevel", 141), ("checkedStar", 420), ("collectionCount", 49), ("getStar", Stars(141))));
		Assert.Contains("collection_0 at -150,150 sprite book_collection_window_3", output);
		Assert.Contains("collectionCount = 51", Prefs(output, 1));
	}

	[Fact]
	public void RewardRowsAreTakenOneByOne()
	{
		// Two finished achievements are seeded and "--id none" keeps the player signed out; the
		// first row taken pays one gold (2 to 3) and leaves only ACHIEVEMENT_ID_20 saved, and the
		// second gives myItem_3.
		string output = PlayerRun.Run(Enter + "show rewardBtn\ntap rewardBtn\nwait 0.5\nshow grid\ntap list_0\nwait 0.5\nprefs\nshow grid\ntap list_0\nwait 0.5\nshow rewardBtn\nprefs\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 2), ("achievementComplete", "ACHIEVEMENT_ID_03,ACHIEVEMENT_ID_20,")), "en_US", null, "--id", "none");
		// Signed out: signing in would add an achievement of its own to the list.
		Assert.Contains("rewardBtn at 320,315", output);
		string rows = Section(output, "grid at");
		Assert.Contains("img at -150,0 sprite bubble_item_gold", rows.Split("list_1")[0]);
		Assert.Contains("name at 0,15 text \"ACHIEVEMENT_ID_20\"", rows.Split("list_1")[1]);
		Assert.Contains("achievementComplete = ACHIEVEMENT_ID_20,", output);
		Assert.Contains("myGold = 3", Prefs(output, 1));
		// Shown after both rows are taken, the reward button has moved from x 320 to x 620.
		Assert.Contains("rewardBtn at 620,315", Prefs(output, 1));
		Assert.Contains("grid at 0,0\n  list_0 at 0,0\n", Prefs(output, 1));
		Assert.Contains("myItem_3 = 1", Prefs(output, 2));
	}

	[Fact]
	public void AKeyOpensABoxForAPrizeAndWithoutKeysTheCountShakes()
	{
		// One key opens box 2 and drops the key count to 0; after reselectBtn closes the shop,
		// reopening it and tapping a box with no keys shakes the count.
		string output = PlayerRun.Run(Enter + "tap keyShopBtn\nwait 0.5\ntap btn_2\nwait 2\nshow Panel_keyShop\nprefs\ntap reselectBtn\nwait 1\ntap keyShopBtn\nwait 0.5\ntap btn_1\nshow keyCountObj\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("key", 1)));
		string shop = Section(output, "Panel_keyShop at");
		Assert.Contains("keyCount at 0,0 text \"x 0\"", shop);
		Assert.Matches("getItem at 0,101 sprite bubble_item_\\w+ played keyShopItem", shop);
		Assert.Contains("[panel] + resultPanel", output);
		Assert.Contains("key = 0", Prefs(output, 1));
		Assert.Contains("[panel] - Panel_keyShop", Prefs(output, 1));
		Assert.Contains("keyCountObj at 0,250 played notEnoughKey", Prefs(output, 1));
	}

	[Fact]
	public void OptionsSwitchAndSaveShowSynopsisAndHelpAndTheRingClosesItself()
	{
		// The audio command lists the button sound and the music track with their volume and
		// state, so it shows whether sound and music are on.
		string data = PlayerRun.Prefs(("tutorialClear", 1)), audio = "show (singleton) AudioManager\n";
		string output = PlayerRun.Run(Enter + "tap optionMenuBtn\nshow Btns\ntap optionMenuBtn\nshow Btns\ntap optionMenuBtn\nwait 5.1\nshow Btns\n" + Options
			+ "tap soundBtn\ntap bgmBtn\ntap notifyBtn\nshow mainPanel\nprefs\n" + audio + "tap synopsisBtn\ntap Panel_synop/exitBtn\ntap helpBtn\nwait 0.1\ntap helpPanel/nextBtn\n"
			+ "tap helpPanel/nextBtn\ntap helpPanel/prevBtn\nshow helpPanel\ntap helpPanel/closeBtn\ntap mainPanel/closeBtn\nwait 1\nquit\n", data);
		// Each show of Btns prints the animation last played: open on the first tap, close on the
		// second, and close again after the third tap's ring has waited 5.1 s untouched.
		string[] ring = output.Split("Btns at -353,-603 played ");
		Assert.StartsWith("OPTION_OPEN", ring[1]);
		Assert.StartsWith("OPTION_CLOSE", ring[2]);
		Assert.StartsWith("OPTION_CLOSE", ring[3]);
		Assert.Contains("optionBtn at 87,329", ring[1]);
		Assert.Contains("notifyBtn at 100,60 sprite but_off", output);
		Assert.Contains("bgm = 0", output);
		Assert.Contains("notify = 0", output);
		Assert.Contains("sound = 0", output);
		string after = Prefs(output, 1);
		Assert.Contains("[panel] + Panel_synop\n[panel] - Panel_synop", after);
		Assert.Contains("helpPage_1 at 0,0", Section(after, "helpPanel at 0,0"));
		Assert.Contains("[panel] - helpPanel\n[panel] + mainPanel", after);
		Assert.Contains("[panel] - Panel_option", after);
		Assert.Contains("AudioManager at 0,0 audio snd_btn 0.3 audio bgm_main 0.3 loop paused", after);
		// Sound and music saved off: the reloaded map's music stays paused and nothing sounds until they are switched on again.
		string again = PlayerRun.Run(Enter + "tap optionMenuBtn\n" + audio + "tap optionBtn\nwait 0.5\ntap bgmBtn\ntap soundBtn\n" + audio + "quit\n", data);
		Assert.Contains("AudioManager at 0,0 audio none audio bgm_main 0.3 loop paused", again);
		Assert.Contains("AudioManager at 0,0 audio snd_btn 0.3 audio bgm_main 0.3 loop playing", again);
	}

	[Fact]
	public void ResetWipesProgressTestModeIsNoButtonAndTutorialStarts()
	{
		// Reset must send the game back to the map, giving exactly two map loads with the entry;
		// the listing after it shows catLevel 1 and every seeded value zeroed, and the test mode
		// button does not exist.
		string output = PlayerRun.Run(Enter + Options + "tap resetBtn\nwait 1.5\nprefs\n" + Options + "tap testModeBtn\n" + Options + "tap tutorialBtn\nwait 0.1\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 50), ("clearLevel", 5), ("skull", 9), ("catLevel", 4), ("key", 2), ("myItem_2", 3)));
		Assert.Equal(2, output.Split("[scene] levelSelect").Length - 1);
		Assert.Contains("no button testModeBtn", output);
		string prefs = Prefs(output, 1);
		Assert.StartsWith("1\n", prefs);
		foreach (string v in new[] { "myGold = 0", "clearLevel = 0", "skull = 0", "key = 0", "myItem_2 = 0", "getStar = 0,0,0," })
			Assert.Contains(v, prefs);
		Assert.Contains("[scene] TutorialScene", output);
	}

	[Fact]
	public void FreeGoldPaysThirtyOncePerGameAndTheExitPanelOffersTheSameAndMoreGames()
	{
		// The first free-gold tap opens one rating page and pays 30 (1 to 31) and hides that
		// button; the second pays 30 more through the other game's button (61), after which
		// freeGold is inactive.
		string output = PlayerRun.Run(Enter + "tap freeGold\ntap puzzleDownBtn\nprefs\ntap freeGold\nshow Panel_freeGold\ntap puzzleDownBtn\ntap brickDownBtn\nshow freeGold\nprefs\nquit\n",
			PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 1)));
		Assert.Contains("[rating page] market://details?id=com.example.block_pop", output);
		Assert.Contains("myGold = 31", Prefs(output, 1));
		Assert.Contains("brickDownBtn at 144,0", Prefs(output, 1));
		Assert.Contains("puzzleDownBtn (hidden)", Prefs(output, 1));
		Assert.Contains("no button puzzleDownBtn", Prefs(output, 1));
		Assert.Contains("[rating page] market://details?id=com.example.bb", output);
		Assert.Contains("freeGold (inactive)", output);
		Assert.Contains("myGold = 61", Prefs(output, 2));

		// From a fresh start the exit panel offers the same paid link: its brickDownBtn pays 30
		// from 0 and saves DownBlock, and moreGamesBtn opens the developer page.
		string quit = PlayerRun.Run(Enter + "key Escape\ntap brickDownBtn\ntap Panel_quit/moreGamesBtn\nshow Panel_quit\nprefs\nquit\n", PlayerRun.Prefs(("tutorialClear", 1)));
		Assert.Contains("[rating page] market://details?id=com.example.puzzlegame", quit);
		Assert.Contains("[rating page] http://play.google.com/store/apps/dev", quit);
		Assert.Contains("brickDownBtn (inactive)", quit);
		Assert.Contains("myGold = 30", quit);
		Assert.Contains("DownBlock = 1", quit);
	}
}

/// <summary>
/// Here redirects Console.Out and sets GAME_DATA and the working folder for the whole process, and
/// testPays is static, so tests in this collection must not run alongside any others.
/// </summary>
[CollectionDefinition("game in this process", DisableParallelization = true)]
public class GameInThisProcess { }

// The store pays only when a test says so: this test plays the game inside its own process and switches it on there.
[Collection("game in this process")]
public class PaidPurchaseTests
{
	[Fact]
	public void PaidPacksAreCreditedOnce()
	{
		string output;
		// Switched on before Here and back off in finally, so an exception thrown inside Here
		// cannot leave the store paying for later in-process tests.
		AndroidInAppPurchaseManager.testPays = true;
		try
		{
			output = Here(Enter + "tap goldBtn\ntap buyGold2\nwait 0.5\ntap okBtn\ntap Panel_gold/closeBtn\nwait 1\ntap shopBtn\nwait 0.5\ntap buyItem4\nwait 0.5\n",
				PlayerRun.Prefs(("tutorialClear", 1), ("myGold", 5)));
		}
		finally
		{
			AndroidInAppPurchaseManager.testPays = false;
		}
		Assert.Contains("[purchase] gold_65: paid", output);
		// The game ran inside this process, so its PlayerPrefs are read directly here, with no
		// "prefs" command in the script.
		Assert.Equal(60, PlayerPrefs.GetInt("myGold"));
		Assert.Equal(10, PlayerPrefs.GetInt("myItem_1"));
		Assert.Equal(5, PlayerPrefs.GetInt("myItem_3"));
	}
}
