using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("game in this process", DisableParallelization = true)]
public class GameInThisProcess { }

// The store pays only when a test says so: this test plays the game inside the test's own process and switches it on there.
[Collection("game in this process")]
public class PaidPurchaseTests
{
	[Fact]
	public void PaidPacksAreCreditedOnceAndTheButtonsSoundTheirClick()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", PlayerRun.NewData());
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("tutorialClear", 1);
		PlayerPrefs.SetInt("myGold", 5);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		AndroidInAppPurchaseManager.testPays = true;
		try
		{
			Host host = new Host();
			host.Start();
			foreach (string c in new[] { "tap startBtn", "wait 1.5", "tap goldBtn", "tap buyGold2", "wait 0.5" }) host.Command(c);
			Assert.Equal("snd_btn", Singleton<AudioManager>.Instance.lastSound.name);
			foreach (string c in new[] { "tap okBtn", "tap Panel_gold/closeBtn", "wait 1", "tap shopBtn", "wait 0.5", "tap buyItem4", "wait 0.5" }) host.Command(c);
		}
		finally
		{
			AndroidInAppPurchaseManager.testPays = false;
			Console.SetOut(console);
		}
		Assert.Contains("[purchase] gold_65: paid", output.ToString());
		Assert.Equal(60, PlayerPrefs.GetInt("myGold"));
		Assert.Equal(10, PlayerPrefs.GetInt("myItem_1"));
		Assert.Equal(5, PlayerPrefs.GetInt("myItem_3"));
		Assert.Empty(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases);
	}
}
