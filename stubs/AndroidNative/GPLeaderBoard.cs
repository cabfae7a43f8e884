// Stand-in for the Android native plugin's Google Play leaderboard: the loaded score lists of one board by time span and collection.
using System.Collections.Generic;

public enum GPBoardTimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME
}

public enum GPCollectionType
{
	GLOBAL
}

public class GPScore
{
	public long score;
	public int rank;
	public string playerId;

	public GPScore(long score, int rank, string playerId)
	{
		this.score = score;
		this.rank = rank;
		this.playerId = playerId;
	}
}

public class GPLeaderBoard
{
	private Dictionary<string, List<GPScore>> _lists = new Dictionary<string, List<GPScore>>();

	/// <summary>The scores last loaded for this span and collection, best first; empty before a load.</summary>
	public List<GPScore> GetScoresList(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		List<GPScore> list;
		if (!_lists.TryGetValue(Key(timeSpan, collection), out list))
		{
			list = new List<GPScore>();
			_lists[Key(timeSpan, collection)] = list;
		}
		return list;
	}

	/// <summary>The signed-in player's entry in the loaded list, or null when it holds none.</summary>
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		string me = GooglePlayManager.instance.player.playerId;
		foreach (GPScore s in GetScoresList(timeSpan, collection))
		{
			if (s.playerId == me)
			{
				return s;
			}
		}
		return null;
	}

	internal void SetScoresList(GPBoardTimeSpan timeSpan, GPCollectionType collection, List<GPScore> scores)
	{
		_lists[Key(timeSpan, collection)] = scores;
	}

	internal void Clear()
	{
		_lists.Clear();
	}

	private static string Key(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		return timeSpan + "/" + collection;
	}
}
