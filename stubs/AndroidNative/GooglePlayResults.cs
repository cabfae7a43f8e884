// Stand-in for the Android native plugin's Google Play result types: the status of a finished request.
public enum GP_GamesStatusCodes
{
	STATUS_OK,
	STATUS_INTERNAL_ERROR,
	STATUS_CLIENT_RECONNECT_REQUIRED,
	STATUS_NETWORK_ERROR_OPERATION_FAILED,
	STATUS_ACHIEVEMENT_UNKNOWN,
	STATUS_ACHIEVEMENT_NOT_INCREMENTAL,
	STATUS_SNAPSHOT_NOT_FOUND,
	STATUS_MULTIPLAYER_ERROR_INVALID_OPERATION,
	STATUS_REAL_TIME_ROOM_NOT_JOINED,
	STATUS_INVALID_REAL_TIME_ROOM_ID
}

public class GooglePlayResult
{
	public GP_GamesStatusCodes response;
	public string message;

	public GooglePlayResult(GP_GamesStatusCodes code) : this(code, code.ToString())
	{
	}

	public GooglePlayResult(GP_GamesStatusCodes code, string message)
	{
		this.response = code;
		this.message = message;
	}

	public bool isSuccess
	{
		get { return response == GP_GamesStatusCodes.STATUS_OK; }
	}

	public bool isFailure
	{
		get { return !isSuccess; }
	}
}

public class GooglePlayGiftRequestResult
{
	public GP_GamesStatusCodes code;

	public GooglePlayGiftRequestResult(GP_GamesStatusCodes code)
	{
		this.code = code;
	}

	public bool isSuccess
	{
		get { return code == GP_GamesStatusCodes.STATUS_OK; }
	}
}
