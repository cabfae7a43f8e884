// Stand-in for the Android device's account and storage settings: the data folders and the local player's name and id, read from environment variables.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

public static class AN_LocalSettings
{
	/// <summary>GAME_DATA, default "data".</summary>
	public static string DataFolder
	{
		get { return Setting("GAME_DATA", "data"); }
	}

	/// <summary>GAME_SAVES, default &lt;GAME_DATA&gt;/saves.</summary>
	public static string SavesFolder
	{
		get { return Setting("GAME_SAVES", Path.Combine(DataFolder, "saves")); }
	}

	/// <summary>The folder holding the Google Play services' files (achievements, leaderboards, purchases).</summary>
	public static string PlayServicesFolder
	{
		get { return Path.Combine(DataFolder, "google_play"); }
	}

	/// <summary>GAME_PLAYER_NAME, default "Player".</summary>
	public static string PlayerName
	{
		get { return Setting("GAME_PLAYER_NAME", "Player"); }
	}

	/// <summary>GAME_PLAYER_ID, default "g0000000001". It must end in at least six digits.</summary>
	public static string PlayerId
	{
		get { return Setting("GAME_PLAYER_ID", "g0000000001"); }
	}

	/// <summary>GAME_BATTLE_PORT: the port on 127.0.0.1 where two copies meet for a battle; 0, none, by default.</summary>
	public static int BattlePort
	{
		get
		{
			int port;
			return int.TryParse(Setting("GAME_BATTLE_PORT", "0"), out port) ? port : 0;
		}
	}

	public static bool IsValidPlayerId(string id)
	{
		if (string.IsNullOrEmpty(id) || id.Length < 6)
		{
			return false;
		}
		for (int i = id.Length - 6; i < id.Length; i++)
		{
			if (id[i] < '0' || id[i] > '9')
			{
				return false;
			}
		}
		return true;
	}

	private static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}
}

/// <summary>Reads and writes the stand-ins' JSON files.</summary>
internal static class AN_Files
{
	private static readonly JsonSerializerOptions options = MakeOptions();

	private static JsonSerializerOptions MakeOptions()
	{
		JsonSerializerOptions o = new JsonSerializerOptions();
		o.WriteIndented = true;
		o.IncludeFields = true;
		o.PropertyNameCaseInsensitive = true;
		o.Converters.Add(new JsonStringEnumConverter());
		return o;
	}

	public static T Read<T>(string path) where T : new()
	{
		if (!File.Exists(path))
		{
			return new T();
		}
		try
		{
			T value = JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
			return value == null ? new T() : value;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("[google play] cannot read " + path + ": " + e.Message);
			return new T();
		}
	}

	public static void Write<T>(string path, T value)
	{
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		File.WriteAllText(path, JsonSerializer.Serialize(value, options));
	}

	/// <summary>Makes a name safe to use as a file name.</summary>
	public static string SafeName(string name)
	{
		char[] chars = name.ToCharArray();
		char[] invalid = Path.GetInvalidFileNameChars();
		for (int i = 0; i < chars.Length; i++)
		{
			if (Array.IndexOf(invalid, chars[i]) >= 0 || chars[i] == '.' && i == 0)
			{
				chars[i] = '_';
			}
		}
		return new string(chars);
	}
}
