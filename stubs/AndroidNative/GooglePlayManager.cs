// Stand-in for the Android native plugin's Google Play games manager: the signed-in player, achievements and leaderboards, kept in files in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnionAssets.FLE;

/// <summary>
/// The plugin's manager reaches Google Play games services through the device and hears back on
/// later frames. This stub instead serves achievements and scores from JSON files under
/// AN_LocalSettings.PlayServicesFolder and dispatches each result within the same call.
/// </summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public const string ACHIEVEMENT_UPDATED = "achievement_updated";
	public const string ACHIEVEMENTS_LOADED = "achievements_loaded";
	public const string LEADERBOARDS_LOADED = "leaderboards_loaded";
	public const string SCORE_SUBMITED = "score_submited";
	// Raised after LoadPlayerCenteredScores.
	public const string SCORE_REQUEST_RECEIVED = "score_request_received";
	// Raised after LoadTopScores.
	public const string RANKING_REQUEST_RECEIVED = "ranking_request_received";
	public const string SEND_GIFT_RESULT_RECEIVED = "send_gift_result_received";
	public const string PENDING_GAME_REQUESTS_DETECTED = "pending_game_requests_detected";
	public const string GAME_REQUESTS_ACCEPTED = "game_requests_accepted";

	public static Action<string> ActionOAuthTokenLoaded = delegate { };
	public static Action<List<string>> ActionAvailableDeviceAccountsLoaded = delegate { };

	private GooglePlayerTemplate _player = null;
	private Dictionary<string, GooglePlayerTemplate> _players = new Dictionary<string, GooglePlayerTemplate>();
	private Dictionary<string, GPAchievement> _achievements = new Dictionary<string, GPAchievement>();
	private Dictionary<string, GPLeaderBoard> _leaderBoards = new Dictionary<string, GPLeaderBoard>();
	private List<string> _deviceGoogleAccountList = new List<string>();

	// ------------------------------------------------------------------ player

	/// <summary>The signed-in player; before sign-in (and after sign-out) a player with empty id and name.</summary>
	public GooglePlayerTemplate player
	{
		get
		{
			if (_player == null)
			{
				return new GooglePlayerTemplate(string.Empty, string.Empty);
			}
			return _player;
		}
	}

	public List<string> deviceGoogleAccountList
	{
		get { return _deviceGoogleAccountList; }
	}

	/// <summary>A player met on a leaderboard or in a room, or the signed-in player; null for an unknown id.</summary>
	public GooglePlayerTemplate GetPlayerById(string playerId)
	{
		GooglePlayerTemplate p;
		if (playerId != null && _players.TryGetValue(playerId, out p))
		{
			return p;
		}
		return null;
	}

	internal void SetLocalPlayer(GooglePlayerTemplate p)
	{
		_player = p;
		_achievements.Clear();
		foreach (GPLeaderBoard board in _leaderBoards.Values)
		{
			board.Clear();
		}
		if (p != null)
		{
			RememberPlayer(p);
		}
	}

	internal void RememberPlayer(GooglePlayerTemplate p)
	{
		if (p != null && !string.IsNullOrEmpty(p.playerId))
		{
			_players[p.playerId] = p;
		}
	}

	public void LoadToken()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] LoadToken: not signed in");
			return;
		}
		// The device's own token for the signed-in account; nothing checks it.
		string token = "local." + Convert.ToBase64String(Encoding.UTF8.GetBytes(player.playerId));
		ActionOAuthTokenLoaded(token);
	}

	public void RetrieveDeviceGoogleAccounts()
	{
		_deviceGoogleAccountList = new List<string>();
		// The plugin lists the Google accounts on the device; in this stub the list always holds
		// one entry, AN_LocalSettings.PlayerName.
		_deviceGoogleAccountList.Add(AN_LocalSettings.PlayerName);
		ActionAvailableDeviceAccountsLoaded(_deviceGoogleAccountList);
	}

	public void ShowRequestsAccepDialog()
	{
		// This stub only prints, where the plugin opens Google Play's dialog of pending game
		// requests.
		Console.WriteLine("[google play] requests: none");
	}

	// ------------------------------------------------------------------ achievements

	/// <summary>The achievements last loaded, by id.</summary>
	public Dictionary<string, GPAchievement> achievements
	{
		get { return _achievements; }
	}

	public GPAchievement GetAchievement(string achievementId)
	{
		GPAchievement a;
		if (achievementId != null && _achievements.TryGetValue(achievementId, out a))
		{
			return a;
		}
		return null;
	}

	public void LoadAchievements()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(ACHIEVEMENTS_LOADED, NotSignedIn("LoadAchievements"));
			return;
		}
		ReadAchievements();
		dispatch(ACHIEVEMENTS_LOADED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	public void UnlockAchievement(string achievementName)
	{
		UnlockAchievementById(IdOfAchievement(achievementName));
	}

	public void UnlockAchievementById(string achievementId)
	{
		UpdateAchievement(achievementId, true, 0);
	}

	public void IncrementAchievementById(string achievementId, int numsteps)
	{
		UpdateAchievement(achievementId, false, numsteps);
	}

	public void RevealAchievement(string achievementName)
	{
		RevealAchievementById(IdOfAchievement(achievementName));
	}

	public void RevealAchievementById(string achievementId)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(ACHIEVEMENT_UPDATED, NotSignedIn("RevealAchievement"));
			return;
		}
		ReadAchievements();
		GPAchievement a = GetAchievement(achievementId);
		if (a == null)
		{
			dispatch(ACHIEVEMENT_UPDATED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNKNOWN, achievementId));
			return;
		}
		if (a.state == GPAchievementState.STATE_HIDDEN)
		{
			a.state = GPAchievementState.STATE_REVEALED;
			WriteAchievements();
		}
		dispatch(ACHIEVEMENT_UPDATED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK, achievementId));
		dispatch(ACHIEVEMENTS_LOADED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	public void ResetAllAchievements()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(ACHIEVEMENTS_LOADED, NotSignedIn("ResetAllAchievements"));
			return;
		}
		string path = AchievementsProgressPath();
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		ReadAchievements();
		Console.Error.WriteLine("[google play] achievements reset for " + player.playerId);
		dispatch(ACHIEVEMENTS_LOADED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	public void ShowAchievementsUI()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] ShowAchievementsUI: not signed in");
			return;
		}
		ReadAchievements();
		List<string> parts = new List<string>();
		foreach (GPAchievement a in _achievements.Values)
		{
			switch (a.state)
			{
				case GPAchievementState.STATE_UNLOCKED:
					parts.Add(a.name + " (unlocked)");
					break;
				case GPAchievementState.STATE_HIDDEN:
					parts.Add("hidden achievement");
					break;
				default:
					parts.Add(a.type == GPAchievementType.TYPE_INCREMENTAL
						? a.name + " (" + a.currentSteps + "/" + a.totalSteps + ")"
						: a.name + " (locked)");
					break;
			}
		}
		Console.WriteLine("[google play] achievements: " + (parts.Count == 0 ? "none" : string.Join(", ", parts)));
		// In place of Google Play's achievements screen, the stub prints the list, with hidden
		// names withheld, and opens a GooglePlayScreen popup. ShowLeaderBoardsUI and
		// ShowLeaderBoardById do the same for scores.
		GooglePlayScreen.Open("achievements");
	}

	/// <summary>Unlocks or increments an achievement (an increment of 0 steps changes nothing), saves it, and
	/// raises ACHIEVEMENT_UPDATED and then ACHIEVEMENTS_LOADED with the list read again.</summary>
	private void UpdateAchievement(string achievementId, bool unlock, int steps)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(ACHIEVEMENT_UPDATED, NotSignedIn("achievement " + achievementId));
			return;
		}

		ReadAchievements();
		GPAchievement a = GetAchievement(achievementId);
		GooglePlayResult result;
		if (a == null)
		{
			result = new GooglePlayResult(GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNKNOWN, "unknown achievement " + achievementId);
		}
		else if (!unlock && a.type != GPAchievementType.TYPE_INCREMENTAL)
		{
			result = new GooglePlayResult(GP_GamesStatusCodes.STATUS_ACHIEVEMENT_NOT_INCREMENTAL, a.id + " is not incremental");
		}
		else
		{
			if (a.state != GPAchievementState.STATE_UNLOCKED && (unlock || steps > 0))
			{
				if (!unlock)
				{
					a.currentSteps = Math.Min(a.totalSteps, a.currentSteps + steps);
					if (a.currentSteps < a.totalSteps)
					{
						// An incremented achievement becomes visible.
						a.state = GPAchievementState.STATE_REVEALED;
					}
					else
					{
						a.state = GPAchievementState.STATE_UNLOCKED;
					}
				}
				else
				{
					a.state = GPAchievementState.STATE_UNLOCKED;
					a.currentSteps = a.totalSteps;
				}
				WriteAchievements();
				if (a.state == GPAchievementState.STATE_UNLOCKED)
				{
					Console.WriteLine("[google play] achievement unlocked: " + a.name);
				}
			}
			result = new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK, a.id);
		}
		if (result.isFailure)
		{
			Console.Error.WriteLine("[google play] achievement: " + result.message);
		}

		dispatch(ACHIEVEMENT_UPDATED, result);
		// The list is read again after every request, as the game expects one ACHIEVEMENTS_LOADED
		// for each request it sends.
		ReadAchievements();
		dispatch(ACHIEVEMENTS_LOADED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	private string IdOfAchievement(string achievementName)
	{
		if (achievementName != null && _achievements.ContainsKey(achievementName))
		{
			return achievementName;
		}
		foreach (AchievementDefinition d in AN_Files.Read<List<AchievementDefinition>>(AchievementsDefinitionPath()))
		{
			if (d.name == achievementName || d.id == achievementName)
			{
				return d.id;
			}
		}
		return achievementName;
	}

	/// <summary>The game's achievements: &lt;GAME_DATA&gt;/google_play/achievements.json, a list of
	/// { "id", "name", "description", "totalSteps" (0 for a standard achievement), "hidden" }; without
	/// it, the game's own set shipped beside the program (google_play/achievements.json).</summary>
	private static string AchievementsDefinitionPath()
	{
		string path = Path.Combine(AN_LocalSettings.PlayServicesFolder, "achievements.json");
		return File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "google_play", "achievements.json");
	}

	/// <summary>The signed-in player's progress: &lt;GAME_DATA&gt;/google_play/players/&lt;id&gt;/achievements.json.</summary>
	private string AchievementsProgressPath()
	{
		return Path.Combine(AN_LocalSettings.PlayServicesFolder, "players", AN_Files.SafeName(player.playerId), "achievements.json");
	}

	/// <summary>
	/// Achievements are rebuilt from two local files, the definitions and the player's progress,
	/// instead of being loaded from Google Play. An id with no progress entry starts hidden or
	/// revealed as its definition says, with 0 steps.
	/// </summary>
	private void ReadAchievements()
	{
		List<AchievementDefinition> definitions = AN_Files.Read<List<AchievementDefinition>>(AchievementsDefinitionPath());
		Dictionary<string, AchievementProgress> progress = new Dictionary<string, AchievementProgress>();
		foreach (AchievementProgress p in AN_Files.Read<List<AchievementProgress>>(AchievementsProgressPath()))
		{
			if (p != null && p.id != null)
			{
				progress[p.id] = p;
			}
		}

		_achievements = new Dictionary<string, GPAchievement>();
		foreach (AchievementDefinition d in definitions)
		{
			if (d == null || string.IsNullOrEmpty(d.id))
			{
				continue;
			}
			GPAchievementType type = d.totalSteps > 0 ? GPAchievementType.TYPE_INCREMENTAL : GPAchievementType.TYPE_STANDARD;
			GPAchievementState state = d.hidden ? GPAchievementState.STATE_HIDDEN : GPAchievementState.STATE_REVEALED;
			int steps = 0;
			AchievementProgress p;
			if (progress.TryGetValue(d.id, out p))
			{
				state = p.state;
				steps = p.currentSteps;
			}
			_achievements[d.id] = new GPAchievement(d.id, string.IsNullOrEmpty(d.name) ? d.id : d.name, d.description ?? string.Empty, type, state, steps, d.totalSteps);
		}
	}

	private void WriteAchievements()
	{
		List<AchievementProgress> list = new List<AchievementProgress>();
		foreach (GPAchievement a in _achievements.Values)
		{
			AchievementProgress p = new AchievementProgress();
			p.id = a.id;
			p.state = a.state;
			p.currentSteps = a.currentSteps;
			list.Add(p);
		}
		AN_Files.Write(AchievementsProgressPath(), list);
	}

	// ------------------------------------------------------------------ leaderboards

	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard board;
		if (leaderboardId != null && _leaderBoards.TryGetValue(leaderboardId, out board))
		{
			return board;
		}
		return null;
	}

	public void submitScoreById(string leaderboardId, long score)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(SCORE_SUBMITED, NotSignedIn("submit score"));
			return;
		}

		Dictionary<string, List<ScoreRecord>> boards = ReadBoards();
		List<ScoreRecord> records;
		if (!boards.TryGetValue(leaderboardId, out records))
		{
			records = new List<ScoreRecord>();
			boards[leaderboardId] = records;
		}

		long now = NowMs();
		foreach (GPBoardTimeSpan span in new GPBoardTimeSpan[] { GPBoardTimeSpan.ALL_TIME, GPBoardTimeSpan.WEEK, GPBoardTimeSpan.TODAY })
		{
			ScoreRecord r = records.Find(x => x.playerId == player.playerId && x.timeSpan == span);
			if (r == null)
			{
				r = new ScoreRecord();
				r.playerId = player.playerId;
				r.timeSpan = span;
				r.score = score;
				r.time = now;
				records.Add(r);
			}
			else if (!InSpan(r, span) || score > r.score)
			{
				r.score = score;
				r.time = now;
			}
			r.playerName = player.name;
		}
		// The plugin sends the score to Google Play and raises SCORE_SUBMITED when the answer
		// arrives. Here the file is rewritten and the event is raised at once. Each span keeps the
		// player's best score, or takes the new score once the old one has left its span.
		AN_Files.Write(LeaderboardsPath(), boards);
		Console.Error.WriteLine("[google play] score " + score + " submitted to " + leaderboardId);
		dispatch(SCORE_SUBMITED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK, "score " + score + " submitted to " + leaderboardId));
	}

	public void LoadLeaderBoards()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(LEADERBOARDS_LOADED, NotSignedIn("LoadLeaderBoards"));
			return;
		}
		Dictionary<string, List<ScoreRecord>> boards = ReadBoards();
		foreach (string id in boards.Keys)
		{
			foreach (GPBoardTimeSpan span in Enum.GetValues(typeof(GPBoardTimeSpan)))
			{
				foreach (GPCollectionType collection in Enum.GetValues(typeof(GPCollectionType)))
				{
					LoadedBoard(id).SetScoresList(span, collection, Ranked(boards, id, span, collection));
				}
			}
		}
		dispatch(LEADERBOARDS_LOADED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	/// <summary>Loads up to maxResults scores around the signed-in player's, then raises SCORE_REQUEST_RECEIVED.</summary>
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(SCORE_REQUEST_RECEIVED, NotSignedIn("LoadPlayerCenteredScores"));
			return;
		}
		List<GPScore> all = Ranked(ReadBoards(), leaderboardId, span, collection);
		int me = all.FindIndex(s => s.playerId == player.playerId);
		int count = Math.Max(0, Math.Min(maxResults, all.Count));
		int start = 0;
		if (me >= 0)
		{
			start = Math.Max(0, Math.Min(me - count / 2, all.Count - count));
		}
		LoadedBoard(leaderboardId).SetScoresList(span, collection, all.GetRange(start, count));
		dispatch(SCORE_REQUEST_RECEIVED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	/// <summary>Loads the best maxResults scores, then raises RANKING_REQUEST_RECEIVED.</summary>
	public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			dispatch(RANKING_REQUEST_RECEIVED, NotSignedIn("LoadTopScores"));
			return;
		}
		List<GPScore> all = Ranked(ReadBoards(), leaderboardId, span, collection);
		LoadedBoard(leaderboardId).SetScoresList(span, collection, all.GetRange(0, Math.Max(0, Math.Min(maxResults, all.Count))));
		dispatch(RANKING_REQUEST_RECEIVED, new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	/// <summary>Removes the signed-in player's scores from the board.</summary>
	public void ResetLeaderBoard(string leaderboardId)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] ResetLeaderBoard: not signed in");
			return;
		}
		Dictionary<string, List<ScoreRecord>> boards = ReadBoards();
		List<ScoreRecord> records;
		if (boards.TryGetValue(leaderboardId, out records))
		{
			records.RemoveAll(r => r.playerId == player.playerId);
			AN_Files.Write(LeaderboardsPath(), boards);
		}
		GPLeaderBoard board = GetLeaderBoard(leaderboardId);
		if (board != null)
		{
			board.Clear();
		}
		Console.Error.WriteLine("[google play] leaderboard " + leaderboardId + " reset for " + player.playerId);
	}

	public void ShowLeaderBoardsUI()
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] ShowLeaderBoardsUI: not signed in");
			return;
		}
		Dictionary<string, List<ScoreRecord>> boards = ReadBoards();
		List<string> parts = new List<string>();
		foreach (string id in boards.Keys)
		{
			GPScore mine = Ranked(boards, id, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).Find(s => s.playerId == player.playerId);
			parts.Add(mine == null ? id + " (no score)" : id + " (" + mine.score + ", rank " + mine.rank + ")");
		}
		Console.WriteLine("[google play] leaderboards: " + (parts.Count == 0 ? "none" : string.Join(", ", parts)));
		GooglePlayScreen.Open("leaderboards");
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] ShowLeaderBoardById: not signed in");
			return;
		}
		List<GPScore> all = Ranked(ReadBoards(), leaderboardId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
		List<string> parts = new List<string>();
		for (int i = 0; i < all.Count && i < 10; i++)
		{
			GooglePlayerTemplate p = GetPlayerById(all[i].playerId);
			parts.Add(all[i].rank + ". " + (p != null ? p.name : all[i].playerId) + " " + all[i].score);
		}
		Console.WriteLine("[google play] leaderboard " + leaderboardId + ": " + (parts.Count == 0 ? "no scores" : string.Join(", ", parts)));
		GooglePlayScreen.Open("leaderboard");
	}

	private GPLeaderBoard LoadedBoard(string leaderboardId)
	{
		GPLeaderBoard board = GetLeaderBoard(leaderboardId);
		if (board == null)
		{
			board = new GPLeaderBoard();
			_leaderBoards[leaderboardId] = board;
		}
		return board;
	}

	/// <summary>The board's scores for the span, best first (ties: the earlier score first), with
	/// equal scores sharing a rank.</summary>
	private List<GPScore> Ranked(Dictionary<string, List<ScoreRecord>> boards, string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection)
	{
		List<GPScore> result = new List<GPScore>();
		List<ScoreRecord> records;
		if (leaderboardId == null || !boards.TryGetValue(leaderboardId, out records))
		{
			return result;
		}
		// Ranks are computed here rather than returned by Google Play. For example, scores 900,
		// 900 and 500 get ranks 1, 1 and 3.
		List<ScoreRecord> selected = records.FindAll(r => r.timeSpan == span && InSpan(r, span));
		selected.Sort((a, b) => a.score != b.score ? b.score.CompareTo(a.score) : a.time.CompareTo(b.time));
		for (int i = 0; i < selected.Count; i++)
		{
			ScoreRecord r = selected[i];
			int rank = i > 0 && selected[i - 1].score == r.score ? result[i - 1].rank : i + 1;
			result.Add(new GPScore(r.score, rank, r.playerId));
			if (GetPlayerById(r.playerId) == null)
			{
				RememberPlayer(new GooglePlayerTemplate(r.playerId, r.playerName ?? string.Empty));
			}
		}
		return result;
	}

	private static bool InSpan(ScoreRecord r, GPBoardTimeSpan span)
	{
		DateTime time = DateTimeOffset.FromUnixTimeMilliseconds(r.time).LocalDateTime;
		DateTime today = DateTime.Now.Date;
		switch (span)
		{
			case GPBoardTimeSpan.TODAY:
				return time >= today;
			case GPBoardTimeSpan.WEEK:
				// Weeks start on Monday.
				int sinceMonday = ((int)today.DayOfWeek + 6) % 7;
				return time >= today.AddDays(-sinceMonday);
			default:
				return true;
		}
	}

	/// <summary>All scores: &lt;GAME_DATA&gt;/google_play/leaderboards.json, board id to a list of
	/// { "playerId", "playerName", "timeSpan", "score", "time" (Unix ms) }, one per player and span.</summary>
	private static string LeaderboardsPath()
	{
		return Path.Combine(AN_LocalSettings.PlayServicesFolder, "leaderboards.json");
	}

	private static Dictionary<string, List<ScoreRecord>> ReadBoards()
	{
		return AN_Files.Read<Dictionary<string, List<ScoreRecord>>>(LeaderboardsPath());
	}

	private static long NowMs()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	private static GooglePlayResult NotSignedIn(string what)
	{
		Console.Error.WriteLine("[google play] " + what + ": not signed in");
		return new GooglePlayResult(GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED, "not signed in");
	}

	// ------------------------------------------------------------------ files

	// Filled by the JSON reader only.
#pragma warning disable 0649
	private class AchievementDefinition
	{
		public string id;
		public string name;
		public string description;
		public int totalSteps;
		public bool hidden;
	}
#pragma warning restore 0649

	private class AchievementProgress
	{
		public string id;
		public GPAchievementState state;
		public int currentSteps;
	}

	private class ScoreRecord
	{
		public string playerId;
		public string playerName;
		public GPBoardTimeSpan timeSpan;
		public long score;
		public long time;
	}
}

/// <summary>A Google Play screen over the game (achievements, leaderboards): the player goes back to the game,
/// or signs out from the screen's settings (dialog no).</summary>
public class GooglePlayScreen : AndroidPopUpBase
{
	public static void Open(string title)
	{
		Make<GooglePlayScreen>(title, string.Empty);
		Console.WriteLine("  [yes: Back] [no: Sign out]");
	}

	protected override void OnAnswer(bool back)
	{
		if (!back)
		{
			GooglePlayConnection.instance.disconnect();
		}
	}
}
