using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// TutorialScene: the guide's steps on map 00-1, where a tap on the overlay moves the step on and the shot goes to its hole.
public class TutorialTests
{
	const string Tap = "tap Panel_tutorial/bg\n";
	// Steps 1-7: a match of three at the hole (0,58), a drop at (34,104), off the right wall at (334,5), the swap,
	// then shots at (-255,98) and (-211,108) around the cat gauge's step.
	const string ToItems = "tap startBtn\nwait 3\nshow boxTxt\n" + Tap + "click 240 436.25\nwait 2\n" + Tap + "click 261.25 465\nwait 2\n" +
		Tap + "click 448.75 403.125\nwait 2\n" + Tap + "show shooter\nshow next\n" + Tap + "click 80.6 461.25\nwait 2\n" +
		Tap + Tap + "click 108.1 467.5\nwait 2\n";
	// Steps 11-15: the Guide is used, the Rainbow card, the Rainbow put on the shooter, then shot at the hole (146,115).
	const string Rainbow = Tap + Tap + Tap + Tap + "show shooter\n" + Tap + "click 331.25 471.9\nwait 5\nshow count\nshow parent\n";

	static int Balls(string output) { return Regex.Matches(output, @"Ball_\d+_\d+ at").Count; }

	[Fact]
	public void NewPlayerIsGuidedThroughTheStepsToTheWinThenStartsAtTheMap()
	{
		string data = PlayerRun.NewData();
		string output = PlayerRun.Run(ToItems + Tap + Tap + Tap + Rainbow + Tap + Tap + Tap + "click 440.6 533.1\nwait 8\nshow curStage\nshow scoreLabel\n" +
			"tap continueBtn\nwait 1\nprefs\nquit\n", data);
		string play = PlayerRun.Section(output, "[scene] TutorialScene");
		Assert.Contains("boxTxt at 0,0 text \"Aim and shoot! Match 3 or more bubbles of the same color to pop them.\"", play);
		Assert.Contains("shooter at 0,-324 sprite bubble_5\nnext at 174,-331 sprite bubble_1", play);
		Assert.Contains("shooter at 0,-324 sprite bubble_4\n  rainbow(Clone) at 0,0 sprite bubble_item_4", play);
		Assert.Contains("count at 0,0 text \"20\"", play);
		Assert.Equal(3, Balls(play));
		Assert.Contains("curStage at 0,420 text \"TUTORIAL\"", play);
		Assert.Contains("scoreLabel at -250,0 text \"19300\"", play);
		string after = PlayerRun.Section(play, "[scene] levelSelect");
		Assert.Contains("isTutorial = 1", after);
		Assert.Contains("tutorialClear = 1", after);

		string again = PlayerRun.Run("tap startBtn\nwait 1\nquit\n", data);
		Assert.Contains("[scene] Title\n", again);
		Assert.DoesNotContain("TutorialScene", again);
		Assert.Contains("[scene] levelSelect", again);
	}

	// A shot at step 10 that lands after the tap to step 11 still leaves a next bubble, so the Rainbow goes where aimed.
	[Fact]
	public void ShotLandingAtStep11LeavesANextBubble()
	{
		string output = PlayerRun.Run(ToItems + Tap + Tap + "click 240 600\n" + Tap + "wait 2\nshow next\n" + Rainbow + "quit\n");
		Assert.Contains("next at 174,-331 sprite bubble_2", output);
		Assert.Contains("count at 0,0 text \"20\"", output);
		Assert.Equal(3, Balls(PlayerRun.Section(output, "count at")));
	}

	// Leaving the tutorial by the pause menu, or by the lose panel's replay (out of shots on a one-shot 00-1), ends it:
	// the map opens (no retry of stage -1) and the next win of stage 1 saves its score, stars and key.
	[Fact]
	public void LeavingByPauseOrLosePanelEndsTheTutorial()
	{
		const string Win = "tap singleBtn1\ntap playBtn\nwait 3\nclick 240 600\nwait 12\ntap continueBtn\nwait 2\nprefs\nquit\n";
		string resources = PlayTests.Stage("[\"SHOOT\",20,\"CLEAR\",1]", "[100,200,300]", "12,12,12,0,1,0,1,12,12,12,12", "0,0,0,9");
		string paused = PlayerRun.Run("tap startBtn\nwait 3\nkey Escape\nwait 0.5\ntap menuBtn\ntap exitObj/exitBtn\nwait 2\n" + Win, null, "en_US", resources);
		string map = Path.Combine(resources, "map", "00-1.txt");
		File.WriteAllText(map, File.ReadAllText(map).Replace("[\"SHOOT\",20,", "[\"SHOOT\",1,"));
		string lost = PlayerRun.Run("tap startBtn\nwait 3\n" + Tap + "click 240 436.25\nwait 18\nshow CharHead\ntap replayBtn\nwait 3\n" + Win, null, "en_US", resources);
		foreach (string output in new[] { paused, lost })
		{
			string menu = PlayerRun.Section(output, "[scene] levelSelect");
			foreach (string saved in new[] { "getScore = 19100,", "getStar = 0,3,", "key = 1" })
				Assert.Contains(saved, menu);
		}
		Assert.Contains("[panel] + losePanel", lost);
		Assert.Contains("CharHead at 250,-440 played loseBookAni", lost);
	}
}
