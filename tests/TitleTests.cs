/*
 * Tests drive the title screen through PlayerRun, which plays a script of commands against a data
 * folder and returns a text log that the asserts search. Each test starts from a fresh folder made
 * by NewData. A second Run on the same folder sees what the first one saved, which is how saved
 * prefs and the chosen language are checked.
 */
using System.IO;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartLoadsSavedValuesAndLanguageThenGoesToTheTutorialFirstAndTheMapOnceCleared()
	{
		string data = PlayerRun.NewData();
		string first = PlayerRun.Run("wait 1\nshow version\nshow startBtn\nprefs\nshow Panel_quit\ntap startBtn\nwait 0.1\nquit\n", data, "fr_FR");
		Assert.Contains("text \"Ver ", first);
		Assert.Contains("startBtn at 0,-200\n  Label at 0,0 text \"début\"", first);
		Assert.Contains("maxHeart = 5", first);
		Assert.Contains("deviceCountry = FR", first);
		Assert.Contains("label_1 at 0,0 text \"Oui\"", first.Replace("\r", ""), System.StringComparison.Ordinal);
		Assert.Contains("[scene] TutorialScene", first);

		// Appending a tutorialClear line to prefs.txt marks the tutorial as done, so the second
		// start goes to levelSelect instead.
		File.AppendAllText(Path.Combine(data, "prefs.txt"), "i\ttutorialClear\t1\n");
		string again = PlayerRun.Run("tap startBtn\nwait 0.1\nquit\n", data);
		Assert.Contains("[scene] levelSelect", again);
		Assert.DoesNotContain("[scene] TutorialScene", again);
	}

	[Fact]
	public void ChosenLanguageChangesCaptionsMovesTheCheckAndIsKeptForTheNextStart()
	{
		string data = PlayerRun.NewData();
		string output = PlayerRun.Run("tap langBtn\ntap countryBtn_11\nshow langBtn\ntap countryBtn_12\nshow langBtn\ntap countryBtn_13\nshow langBtn\n" +
			"tap countryBtn_01\ntap closeBtn\nshow langBtn\nshow startBtn\nshow checkImg\nshow Panel_quit\nquit\n", data);
		foreach (string name in new[] { "Tiếng Việt", "Português", "Bahasa Indonesia" })
			Assert.Contains("langBtn at 0,-300\n  Label at 0,0 text \"" + name + "\"", output);
		Assert.Contains("startBtn at 0,-200\n  Label at 0,0 text \"게임을 시작합니다\"", output);
		Assert.Contains("[panel] + countryPanel", output);
		Assert.Contains("[panel] - countryPanel", output);
		Assert.Contains("text \"한국어\"", output);
		Assert.Contains("checkImg at -160,300", output);

		// This run passes de_DE, yet Korean captions and KO are expected, so the language saved
		// earlier wins over the device locale.
		string next = PlayerRun.Run("wait 1\nprefs\nshow Panel_quit\nquit\n", data, "de_DE");
		Assert.Contains("selectCountry = 1", next);
		Assert.Contains("deviceCountry = KO", next);
		Assert.Contains("text \"예\"", next);
	}

	[Fact]
	public void BackKeyTogglesTheExitDialogWithTheBannerAndExitSendsTheAlarmAndQuits()
	{
		string data = PlayerRun.NewData();
		string output = PlayerRun.Run("key Escape\nkey Escape\nkey Escape\ntap noBtn\nkey Escape\ntap yesBtn\nprefs\n", data);
		// Three openings split the log into four pieces. Opening one through its Escape close is
		// piece one, the noBtn close is piece two, and the yesBtn exit is piece three.
		string[] steps = output.Split("[panel] + Panel_quit");
		Assert.Equal(4, steps.Length);
		Assert.Contains("[panel] - Panel_quit", steps[1]);
		Assert.Contains("hidden", steps[1]);
		Assert.Contains("shown", steps[2]);
		Assert.Contains("[alarm] in ", steps[3]);
		Assert.Contains("[quit]", steps[3]);
		// The quit ends the run before the prefs command can print.
		Assert.DoesNotContain("maxHeart", steps[3]);
		Assert.Single(Directory.GetFiles(Path.Combine(data, "saves"), "*", SearchOption.AllDirectories));
	}
}
