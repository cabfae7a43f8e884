using System;
using System.Diagnostics;
using System.IO;

// Runs the example host in a process of its own, with a fresh data folder unless one is given.
public static class PlayerRun
{
	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string script, string data = null, string locale = "en_US")
	{
		data = data ?? NewData();
		ProcessStartInfo start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		start.ArgumentList.Add("--data"); start.ArgumentList.Add(data);
		start.ArgumentList.Add("--locale"); start.ArgumentList.Add(locale);
		start.Environment["GAME_SEED"] = "1";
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
