// Stand-in for the Android native plugin's Google Play saved games: snapshots kept as files in the saves folder, a folder for each player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GP_SnapshotMeta
{
	public string Title;
	public string Description;
	public string CoverImageUrl;
	public long LastModifiedTimestamp;
	public long TotalPlayedTime;

	public GP_SnapshotMeta(string title, string description, string coverImageUrl, long lastModifiedTimestamp, long totalPlayedTime)
	{
		Title = title;
		Description = description;
		CoverImageUrl = coverImageUrl;
		LastModifiedTimestamp = lastModifiedTimestamp;
		TotalPlayedTime = totalPlayedTime;
	}
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta;
	public byte[] bytes;

	public GP_Snapshot(GP_SnapshotMeta meta, byte[] bytes)
	{
		this.meta = meta;
		this.bytes = bytes ?? new byte[0];
	}

	public string stringData
	{
		get { return Encoding.UTF8.GetString(bytes); }
	}
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	private GP_Snapshot _snapshot;

	public GP_SpanshotLoadResult(GP_GamesStatusCodes code, string message, GP_Snapshot snapshot) : base(code, message)
	{
		_snapshot = snapshot;
	}

	public GP_Snapshot Snapshot
	{
		get { return _snapshot; }
	}
}

/// <summary>Two copies of a save that disagree; this store keeps one copy of each save, so none arises.</summary>
public class GP_SnapshotConflict
{
	/// <summary>The saved copy.</summary>
	public GP_Snapshot Snapshot { get; }

	/// <summary>The copy that disagrees with it.</summary>
	public GP_Snapshot ConflictingSnapshot { get; }

	/// <summary>Keeps the chosen copy and finishes the load with it.</summary>
	public void Resolve(GP_Snapshot snapshot)
	{
		GooglePlaySavedGamesManager.instance.ResolveConflict(snapshot);
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static Action ActionNewGameSaveRequest = delegate { };
	public static Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static Action<GP_SnapshotConflict> ActionConflict = delegate { };
	public static Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };

	private List<GP_SnapshotMeta> _availableGameSaves = new List<GP_SnapshotMeta>();

	/// <summary>The saves last listed by LoadAvailableSavedGames, the most recently changed first.</summary>
	public List<GP_SnapshotMeta> AvailableGameSaves
	{
		get { return _availableGameSaves; }
	}

	/// <summary>
	/// Here, as in the loads and saves below, listeners hear the result before the call returns; in
	/// the plugin the result arrives later, as a message from the Java side.
	/// </summary>
	public void LoadAvailableSavedGames()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] LoadAvailableSavedGames: not signed in");
			ActionAvailableGameSavesLoaded(new GooglePlayResult(GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED, "not signed in"));
			return;
		}
		_availableGameSaves = ListSaves();
		ActionAvailableGameSavesLoaded(new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	public void LoadSpanshotByName(string snapshotName)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] LoadSpanshotByName: not signed in");
			ActionGameSaveLoaded(new GP_SpanshotLoadResult(GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED, "not signed in", null));
			return;
		}
		GP_Snapshot snapshot = ReadSave(SavePath(snapshotName));
		if (snapshot == null)
		{
			ActionGameSaveLoaded(new GP_SpanshotLoadResult(GP_GamesStatusCodes.STATUS_SNAPSHOT_NOT_FOUND, "no saved game named " + snapshotName, null));
			return;
		}
		ActionGameSaveLoaded(new GP_SpanshotLoadResult(GP_GamesStatusCodes.STATUS_OK, "loaded " + snapshotName, snapshot));
	}

	/// <summary>Writes (or overwrites) the save named name; the cover image is not kept.</summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
	{
		CreateNewSnapshot(name, description, coverImage, Encoding.UTF8.GetBytes(spanshotData ?? string.Empty), PlayedTime);
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] spanshotData, long PlayedTime)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] CreateNewSnapshot: not signed in");
			ActionGameSaveResult(new GP_SpanshotLoadResult(GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED, "not signed in", null));
			return;
		}
		GP_SnapshotMeta meta = new GP_SnapshotMeta(name, description ?? string.Empty, string.Empty, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), PlayedTime);
		GP_Snapshot snapshot = new GP_Snapshot(meta, spanshotData);
		WriteSave(snapshot);
		Console.Error.WriteLine("[google play] saved game '" + name + "' written (" + snapshot.bytes.Length + " bytes)");
		ActionGameSaveResult(new GP_SpanshotLoadResult(GP_GamesStatusCodes.STATUS_OK, "saved " + name, snapshot));
	}

	/// <summary>
	/// This only prints up to maxNumberOfSavedGamesToShow of the newest saves to standard output
	/// and raises no event. The plugin opens Google Play's saved games screen, where the player can
	/// pick a save to load or ask for a new one.
	/// </summary>
	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] ShowSavedGamesUI: not signed in");
			return;
		}
		List<GP_SnapshotMeta> saves = ListSaves();
		List<string> parts = new List<string>();
		for (int i = 0; i < saves.Count && i < maxNumberOfSavedGamesToShow; i++)
		{
			parts.Add(saves[i].Title + " (" + saves[i].Description + ")");
		}
		Console.WriteLine("[google play] " + title + ": " + (parts.Count == 0 ? "no saved games" : string.Join(", ", parts)));
	}

	internal void ResolveConflict(GP_Snapshot snapshot)
	{
		WriteSave(snapshot);
		ActionGameSaveLoaded(new GP_SpanshotLoadResult(GP_GamesStatusCodes.STATUS_OK, "resolved " + snapshot.meta.Title, snapshot));
	}

	// ------------------------------------------------------------------ files

	/// <summary>The signed-in player's saves: &lt;GAME_SAVES&gt;/&lt;player id&gt;.</summary>
	private static string Folder()
	{
		return Path.Combine(AN_LocalSettings.SavesFolder, AN_Files.SafeName(GooglePlayManager.instance.player.playerId));
	}

	/// <summary>&lt;name&gt;.json in the player's folder, holding { "Title", "Description", "LastModifiedTimestamp" (Unix ms), "TotalPlayedTime", "Data" }.</summary>
	private static string SavePath(string name)
	{
		return Path.Combine(Folder(), AN_Files.SafeName(name ?? string.Empty) + ".json");
	}

	private static List<GP_SnapshotMeta> ListSaves()
	{
		List<GP_SnapshotMeta> list = new List<GP_SnapshotMeta>();
		string folder = Folder();
		if (Directory.Exists(folder))
		{
			foreach (string path in Directory.GetFiles(folder, "*.json"))
			{
				GP_Snapshot s = ReadSave(path);
				if (s != null)
				{
					list.Add(s.meta);
				}
			}
		}
		list.Sort((a, b) => b.LastModifiedTimestamp.CompareTo(a.LastModifiedTimestamp));
		return list;
	}

	private static GP_Snapshot ReadSave(string path)
	{
		if (!File.Exists(path))
		{
			return null;
		}
		SaveFile f = AN_Files.Read<SaveFile>(path);
		if (f.Title == null)
		{
			return null;
		}
		GP_SnapshotMeta meta = new GP_SnapshotMeta(f.Title, f.Description ?? string.Empty, string.Empty, f.LastModifiedTimestamp, f.TotalPlayedTime);
		return new GP_Snapshot(meta, Encoding.UTF8.GetBytes(f.Data ?? string.Empty));
	}

	private static void WriteSave(GP_Snapshot snapshot)
	{
		SaveFile f = new SaveFile();
		f.Title = snapshot.meta.Title;
		f.Description = snapshot.meta.Description;
		f.LastModifiedTimestamp = snapshot.meta.LastModifiedTimestamp;
		f.TotalPlayedTime = snapshot.meta.TotalPlayedTime;
		f.Data = snapshot.stringData;
		AN_Files.Write(SavePath(snapshot.meta.Title), f);
	}

	private class SaveFile
	{
		public string Title;
		public string Description;
		public long LastModifiedTimestamp;
		public long TotalPlayedTime;
		public string Data;
	}
}
