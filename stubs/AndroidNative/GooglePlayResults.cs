// Stand-in for the Android native plugin's Google Play result types: the status of a finished request.
public enum GP_GamesStatusCodes
{
	STATUS_OK,
	STATUS_CLIENT_RECONNECT_REQUIRED,
	STATUS_ACHIEVEMENT_UNKNOWN,
	STATUS_ACHIEVEMENT_NOT_INCREMENTAL,
	STATUS_SNAPSHOT_NOT_FOUND,
	STATUS_MULTIPLAYER_ERROR_INVALID_OPERATION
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

/// <summary>The result of a gift request; this device sends no gifts, so none is made.</summary>
public class GooglePlayGiftRequestResult
{
	public GP_GamesStatusCodes code;
}
