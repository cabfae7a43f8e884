using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

public class BattleTests
{
	// A copy of Player driven a line at a time, with its output read as it comes. The two copies of a battle
	// meet on one free loopback port; while a test waits for one, both play on.
	class Copy : IDisposable
	{
		readonly Process p;
		readonly StringBuilder output = new StringBuilder(), errors = new StringBuilder();
		int mark;
		public Copy other;

		public Copy(string name, string id, int port, string data, string resources = null)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", data, "--name", name, "--id", id, "--port", port.ToString() })
				start.ArgumentList.Add(a);
			start.Environment["GAME_SEED"] = "1";
			if (resources != null) start.Environment["GAME_RESOURCES"] = resources;
			p = Process.Start(start);
			p.OutputDataReceived += (s, e) => { lock (output) output.Append(e.Data).Append('\n'); };
			p.ErrorDataReceived += (s, e) => { lock (errors) errors.Append(e.Data).Append('\n'); };
			p.BeginOutputReadLine();
			p.BeginErrorReadLine();
		}

		public void Do(string commands) { p.StandardInput.Write(commands + "\n"); p.StandardInput.Flush(); }
		public string Output { get { lock (output) return output.ToString(); } }
		public string Errors { get { lock (errors) return errors.ToString(); } }

		// The output from the last text awaited to the end of this one; both copies run frames meanwhile.
		public string Until(string text, int seconds = 30)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end)
			{
				int at = Output.IndexOf(text, mark, StringComparison.Ordinal);
				if (at >= 0)
				{
					string part = Output.Substring(mark, at + text.Length - mark);
					mark = at + text.Length;
					return part;
				}
				Do("wait 0.1");
				other?.Do("wait 0.1");
				Thread.Sleep(50);
			}
			throw new Xunit.Sdk.XunitException("no \"" + text + "\" after:\n" + Output.Substring(mark));
		}

		// What the commands print.
		public string Run(string commands)
		{
			Do(commands + "\nshow end-of-run");
			return Until("nothing named end-of-run");
		}
		public string Show(string name) { return Run("show " + name); }

		public void Dispose()
		{
			try { Do("quit"); } catch (IOException) { }
			if (!p.WaitForExit(10000)) p.Kill();
			p.Dispose();
		}
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Two copies with their own data folders, signed in as Alice and Bob, in the battle lobby.
	static (Copy, Copy) Lobby(string bobData = null, string resources = null)
	{
		int port = FreePort();
		Copy a = new Copy("Alice", "g000000000111", port, PlayerRun.Prefs(("tutorialClear", 1)), resources);
		Copy b = new Copy("Bob", "g000000000222", port, bobData ?? PlayerRun.Prefs(("tutorialClear", 1)), resources);
		a.other = b;
		b.other = a;
		foreach (Copy c in new[] { a, b })
		{
			c.Do("tap startBtn\nwait 1.5\ntap battleBtn");
			c.Until("[scene] multyPlayScene");
		}
		return (a, b);
	}

	static void Match(Copy a, Copy b)
	{
		a.Do("tap autoMatchBtn");
		b.Do("tap autoMatchBtn");
		a.Until("[google play] Bob joined the room");
		b.Until("[google play] Alice joined the room");
		a.Until("[panel] - Panel_ShowMode");
		b.Until("[panel] - Panel_ShowMode");
	}

	// Shoots straight up until the match ends.
	static void ShootUntilTheEnd(Copy a)
	{
		for (int i = 0; i < 40; i++)
			if (a.Run("click 240 600\nwait 1").Contains("[panel] + Panel_GameEnd")) return;
		Assert.Fail("no end after 40 shots");
	}

	static Dictionary<string, string> Cells(string shown)
	{
		return Regex.Matches(shown, @"(Ball_\d+_\d+) at [-\d.,]+ sprite (\w+)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
	}

	static int Rows(string shown) { return Cells(shown).Keys.Max(k => int.Parse(k.Split('_')[1])); }

	[Fact]
	public void MatchLoadsOneMapOnBothMirrorsShotsEndsWithWinAndLossAndARematch()
	{
		(Copy a, Copy b) = Lobby();
		using (a) using (b)
		{
			Match(a, b);
			string board = a.Show("Panel_bubble");
			Assert.Equal(board, b.Show("Panel_bubble"));
			int mapRows = Rows(board);

			ShootUntilTheEnd(a);
			b.Until("[panel] + Panel_GameEnd");
			Dictionary<string, string> mine = Cells(a.Show("Panel_bubble"));
			Dictionary<string, string> mirror = Cells(b.Show("Panel_bubble_guest"));
			Assert.Contains(mine.Keys, k => int.Parse(k.Split('_')[1]) > mapRows);
			Assert.All(mine, cell => Assert.Equal(cell.Value, mirror[cell.Key]));
			Assert.Contains("gameEndTxt at 0,50 sprite lose_en", a.Show("Panel_GameEnd"));
			Assert.Contains("gameEndLabel at 0,-20 text \"POINT +1\"", b.Show("Panel_GameEnd"));

			// Both ask for a rematch: both start again on one map.
			b.Do("tap retryBtn");
			a.Do("tap retryBtn");
			a.Until("[panel] - Panel_ShowMode");
			b.Until("[panel] - Panel_ShowMode");
			Assert.Equal(a.Show("Panel_bubble"), b.Show("Panel_bubble"));
			ShootUntilTheEnd(a);
			b.Until("[panel] + Panel_GameEnd");

			// The loser leaves to the map: the finished match is not lost twice. The winner goes back to the lobby.
			string prefs = a.Run("tap menuBtn\nwait 0.5\nprefs");
			Assert.Contains("[scene] levelSelect", prefs);
			Assert.Contains("multy_lose = 2", prefs);
			b.Until("[google play] Alice left the room");
			b.Do("tap closeBtn");
			b.Until("[panel] + Panel_RTM");
			string lobby = b.Show("myPanel");
			Assert.Contains("Lebel_battle at 0,-30 text \"2\"", lobby);
			Assert.Contains("Lebel_win at 0,-60 text \"0\"", lobby);
			Assert.Contains("Lebel_score at 0,-90 text \"2\"", lobby);
		}
	}

	[Fact]
	public void LobbyShowsTheRecordSearchesLeavesJoinsByInvitationAndRanksTheBattleBoard()
	{
		string bob = PlayerRun.Prefs(("tutorialClear", 1), ("multy_win", 4), ("multy_lose", 2), ("multy_score", 9));
		// Scores hold the battle score, then the country's two letters as a 16-bit number in five digits: jp 27248, kr 27506.
		Directory.CreateDirectory(Path.Combine(bob, "google_play"));
		File.WriteAllText(Path.Combine(bob, "google_play", "leaderboards.json"), "{ \"YOUR_LEADERBOARD_BATTLE_ID\": ["
			+ "{ \"playerId\": \"g000000000555\", \"playerName\": \"Mina\", \"timeSpan\": \"ALL_TIME\", \"score\": 1227248, \"time\": 1 },"
			+ "{ \"playerId\": \"g000000000666\", \"playerName\": \"Jun\", \"timeSpan\": \"ALL_TIME\", \"score\": 727506, \"time\": 2 } ] }");
		(Copy a, Copy b) = Lobby(bob);
		using (a) using (b)
		{
			string mine = b.Show("myPanel");
			Assert.Contains("name at 0,0 text \"Bob\"", mine);
			Assert.Contains("Lebel_battle at 0,-30 text \"4\"", mine);
			Assert.Contains("Lebel_win at 0,-60 text \"2\"", mine);
			Assert.Contains("Lebel_score at 0,-90 text \"9\"", mine);

			b.Do("tap battleRank");
			string rows = b.Show("grid");
			Assert.Matches("BattleRanking_1 at 0,0\n *rank at 0,0 text \"1\"\n *named at 0,0 text \"Mina\"\n *point at 0,0 text \"12\"\n.*\n.*\n *flagImg at 0,0 sprite jp-hd", rows);
			Assert.Matches("BattleRanking_2 at 0,-80\n.*\n *named at 0,0 text \"Bob\"\n *point at 0,0 text \"9\"\n.*\n.*\n *flagImg at 0,0 sprite us-hd", rows);
			Assert.Matches("BattleRanking_3 at 0,-160\n.*\n *named at 0,0 text \"Jun\"\n *point at 0,0 text \"7\"\n.*\n.*\n *flagImg at 0,0 sprite kr-hd", rows);

			a.Do("tap autoMatchBtn");
			a.Until("[google play] looking for 1 opponent(s)");
			a.Do("tap LeaveBtn");
			a.Until("[google play] left the room");
			Assert.Contains("autoMatchBtn at", a.Show("autoMatchBtn"));

			a.Do("tap inviteBtn");
			b.Until("[google play] invitation from Alice");
			b.Do("dialog yes");
			b.Until("[google play] Alice joined the room");
			a.Until("[google play] Bob joined the room");
			Assert.Contains("name at 0,0 text \"Bob\"", a.Show("guestPanel"));

			// A copy that closes leaves the room: the other wins.
			b.Do("quit");
			a.other = null;
			a.Until("[google play] Bob left the room");
			a.Until("[panel] + Panel_GameEnd");
		}
	}

	[Fact]
	public void PauseTogglesMusicAndSoundResumesAndItsConfirmedReplayLeavesTheMatchAsALoss()
	{
		(Copy a, Copy b) = Lobby();
		using (a) using (b)
		{
			Match(a, b);
			a.Do("tap pauseBtn\nwait 0.5\ntap musicBtn\ntap soundBtn\nprefs\ntap resumeBtn\nwait 0.5");
			string paused = a.Until("[panel] - Panel_Pause");
			Assert.Contains("[panel] + Panel_Pause", paused);
			Assert.Contains("bgm = 0", paused);
			Assert.Contains("sound = 0", paused);

			a.Do("tap pauseBtn\nwait 0.5\ntap menuBtn\ntap noBtn\ntap replayBtn");
			Assert.Contains("retryObj at", a.Show("Panel_Pause"));
			a.Do("tap yesBtn\nwait 0.5\nprefs");
			a.Until("[panel] + Panel_RTM");
			a.Until("multy_lose = 1");
			b.Until("[google play] Alice left the room");
			b.Until("[panel] + Panel_GameEnd");
			b.Do("prefs");
			b.Until("multy_win = 1");
		}
	}

	[Fact]
	public void MirrorBoardTakesShotsOnItsLastRow()
	{
		// Battle maps of 19 rows, so that a shot parks on row 19, the mirror's last.
		string from = Path.Combine(AppContext.BaseDirectory, "Resources"), resources = PlayerRun.NewData();
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(resources, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		for (int n = 0; n < 25; n++)
			File.WriteAllLines(Path.Combine(resources, "map", "00" + (900 + n) + ".txt"), new[] { "[\"NONE\",0,\"CLEAR\",1]", "[1000,2000,3000]" }
				.Concat(Enumerable.Range(0, 40).Select(r => string.Join(",", Enumerable.Range(0, r % 2 == 0 ? 11 : 10).Select(c => r < 19 ? (r / 2 + c / 2 + n) % 5 + 1 : 0))))
				.Append("-"));
		(Copy a, Copy b) = Lobby(null, resources);
		using (a) using (b)
		{
			Match(a, b);
			a.Do("click 240 600\nwait 1");
			Dictionary<string, string> mine = Cells(a.Show("Panel_bubble"));
			Thread.Sleep(300);
			b.Do("wait 0.5");
			Dictionary<string, string> mirror = Cells(b.Show("Panel_bubble_guest"));
			Assert.Contains(mirror.Keys, k => k.StartsWith("Ball_19_"));
			Assert.All(mine, cell => Assert.Equal(cell.Value, mirror[cell.Key]));
			Assert.DoesNotContain("Exception:", b.Errors);
		}
	}
}
