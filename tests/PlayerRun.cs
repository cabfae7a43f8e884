using System;
using System.Diagnostics;
using System.IO;

// Runs the example host in a process of its own, with a fresh data folder unless one is given.
public static class PlayerRun
{
	// From the title to the map.
	public const string Enter = "tap startBtn\nwait 1.5\n";
	// A shot straight up, and a second for it to land.
	public const string Up = "click 240 600\nwait 1\n";

	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Saved values for the next start, in the PlayerPrefs stand-in's file: ints and strings.
	public static string Prefs(params (string key, object value)[] values)
	{
		string data = NewData();
		using (StreamWriter w = File.AppendText(Path.Combine(data, "prefs.txt")))
			foreach (var v in values) w.Write((v.value is int ? "i" : "s") + "\t" + v.key + "\t" + v.value + "\n");
		return data;
	}

	// The output from the first place that shows the given text.
	public static string Section(string output, string from)
	{
		int at = output.IndexOf(from);
		Xunit.Assert.True(at >= 0, from + " not in:\n" + output);
		return output.Substring(at);
	}

	// Plays the script inside this process, where a test's own call may switch on what no player can (test mode, a store
	// that pays). The game's state stays in the process: such tests share one collection.
	public static string Here(string script, string data)
	{
		string folder = Environment.CurrentDirectory;
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Console.SetOut(output);
		try
		{
			Host host = new Host();
			host.Start();
			foreach (string command in script.Split('\n', StringSplitOptions.RemoveEmptyEntries)) host.Command(command);
		}
		finally
		{
			Console.SetOut(console);
			Directory.SetCurrentDirectory(folder);
		}
		return output.ToString();
	}

	// The game's clock for hearts: seconds since its fixed base.
	public static int Now() { return (int)(DateTime.UtcNow - new DateTime(2014, 10, 30, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds; }

	// resources: a Resources folder of the test's own (GAME_RESOURCES) instead of the game's; args: further
	// settings, e.g. "--saves", DIR.
	public static string Run(string script, string data = null, string locale = "en_US", string resources = null, params string[] args)
	{
		data = data ?? NewData();
		ProcessStartInfo start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		start.ArgumentList.Add("--data"); start.ArgumentList.Add(data);
		start.ArgumentList.Add("--locale"); start.ArgumentList.Add(locale);
		foreach (string a in args) start.ArgumentList.Add(a);
		start.Environment["GAME_SEED"] = "1";
		if (resources != null) start.Environment["GAME_RESOURCES"] = resources;
		using (Process p = Process.Start(start))
		{
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			p.StandardInput.Write(script.Replace("\r", ""));
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(output); }
			return output;
		}
	}
}
