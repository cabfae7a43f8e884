// Stand-in for the Android native plugin's Google Play connection: signs in a local player from settings and raises the connection events.
using System;
using UnionAssets.FLE;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GP_ConnectionResultCode
{
	SUCCESS,
	INVALID_ACCOUNT
}

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;

	public GooglePlayConnectionResult(GP_ConnectionResultCode code)
	{
		this.code = code;
	}

	public bool IsSuccess
	{
		get { return code == GP_ConnectionResultCode.SUCCESS; }
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public const string PLAYER_CONNECTED = "player_connected";
	public const string PLAYER_DISCONNECTED = "player_disconnected";
	// The game listens to this event by its name.
	private const string CONNECTION_RESULT_RECEIVED = "connection_result_received";

	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	private static GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState state
	{
		get { return _state; }
	}

	public static bool IsConnected
	{
		get { return _state == GPConnectionState.STATE_CONNECTED; }
	}

	public void connect()
	{
		connect(null);
	}

	/// <summary>
	/// Signs in the local player named by the settings GAME_PLAYER_NAME and GAME_PLAYER_ID; the result
	/// and the events follow on the next frame. The account name, when given, is the one the player
	/// picked from the device's accounts.
	/// </summary>
	public void connect(string accountName)
	{
		if (_state == GPConnectionState.STATE_CONNECTED || _state == GPConnectionState.STATE_CONNECTING)
		{
			Console.Error.WriteLine("[google play] connect: already " + _state);
			return;
		}

		_state = GPConnectionState.STATE_CONNECTING;
		// As on the device, the result comes back from the Java side on a later frame.
		UnityEngine.Engine.Post(gameObject.name, "OnConnectionResult", string.Empty);
	}

	private void OnConnectionResult()
	{
		if (_state != GPConnectionState.STATE_CONNECTING)
		{
			return;
		}
		string id = AN_LocalSettings.PlayerId;
		string name = AN_LocalSettings.PlayerName;
		if (!AN_LocalSettings.IsValidPlayerId(id))
		{
			Console.Error.WriteLine("[google play] sign-in failed: the player id '" + id + "' (GAME_PLAYER_ID) must end in at least six digits");
			_state = GPConnectionState.STATE_DISCONNECTED;
			GooglePlayConnectionResult failure = new GooglePlayConnectionResult(GP_ConnectionResultCode.INVALID_ACCOUNT);
			dispatch(CONNECTION_RESULT_RECEIVED, failure);
			ActionConnectionResultReceived(failure);
			return;
		}

		GooglePlayManager.instance.SetLocalPlayer(new GooglePlayerTemplate(id, name));
		_state = GPConnectionState.STATE_CONNECTED;
		Console.WriteLine("[google play] signed in as " + name);
		// A signed-in player can be matched and invited to a battle.
		GooglePlayRTM.instance.Open();

		GooglePlayConnectionResult result = new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS);
		dispatch(CONNECTION_RESULT_RECEIVED, result);
		ActionConnectionResultReceived(result);
		dispatch(PLAYER_CONNECTED);
	}

	public void disconnect()
	{
		if (_state != GPConnectionState.STATE_CONNECTED)
		{
			return;
		}

		if (GooglePlayRTM.HasInstance)
		{
			GooglePlayRTM.instance.LeaveRoom();
		}
		_state = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.instance.SetLocalPlayer(null);
		Console.WriteLine("[google play] signed out");
		dispatch(PLAYER_DISCONNECTED);
	}
}
