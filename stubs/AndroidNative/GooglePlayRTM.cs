// Stand-in for the Android native plugin's Google Play real-time multiplayer: the room, its status and participants, and the room events (no network yet).
using System;
using System.Collections.Generic;

public enum GP_RTM_RoomStatus
{
	ROOM_STATUS_NONE,
	ROOM_STATUS_INVITING,
	ROOM_STATUS_AUTO_MATCHING,
	ROOM_STATUS_CONNECTING,
	ROOM_STATUS_ACTIVE,
	ROOM_STATUS_DELETED
}

public enum GP_RTM_ParticipantStatus
{
	STATUS_NOT_INVITED_YET,
	STATUS_INVITED,
	STATUS_JOINED,
	STATUS_DECLINED,
	STATUS_LEFT
}

public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}

public class GP_Partisipant
{
	public string id;
	public string playerId;
	public string DisplayName;
	public GP_RTM_ParticipantStatus status;

	public GP_Partisipant(string id, string playerId, string displayName, GP_RTM_ParticipantStatus status)
	{
		this.id = id;
		this.playerId = playerId;
		this.DisplayName = displayName;
		this.status = status;
	}
}

public class GP_RTM_Room
{
	public string id = string.Empty;
	public string creatorId = string.Empty;
	public GP_RTM_RoomStatus status = GP_RTM_RoomStatus.ROOM_STATUS_NONE;
	public List<GP_Partisipant> partisipants = new List<GP_Partisipant>();

	public GP_Partisipant GetPartisipantById(string participantId)
	{
		return partisipants.Find(p => p.id == participantId);
	}
}

public class GP_RTM_Result
{
	public GP_GamesStatusCodes status;
	public string roomId;

	public GP_RTM_Result(GP_GamesStatusCodes status, string roomId)
	{
		this.status = status;
		this.roomId = roomId;
	}

	public bool isSuccess
	{
		get { return status == GP_GamesStatusCodes.STATUS_OK; }
	}
}

public class GP_RTM_Network_Package
{
	public string participantId;
	public byte[] buffer;

	public GP_RTM_Network_Package(string participantId, byte[] buffer)
	{
		this.participantId = participantId;
		this.buffer = buffer;
	}
}

public class GooglePlayRTM : SA_Singleton<GooglePlayRTM>
{
	/// <summary>Set by the game while it is searching for a match.</summary>
	public static bool isFind = false;

	public static Action<string> ActionInvitationReceived = delegate { };
	public static Action<GP_RTM_Result> ActionLeftRoom = delegate { };
	public static Action<GP_GamesStatusCodes> ActionRoomCreated = delegate { };
	public static Action<GP_RTM_Network_Package> ActionDataRecieved = delegate { };
	public static Action<GP_RTM_Room> ActionRoomUpdated = delegate { };
	public static Action<string[]> ActionPeerLeft = delegate { };
	public static Action<string[]> ActionPeersDisconnected = delegate { };

	private GP_RTM_Room _currentRoom = new GP_RTM_Room();
	private int _roomCount = 0;
	// Invitations received and not yet answered, by invitation id.
	private Dictionary<string, string> _invitations = new Dictionary<string, string>();

	/// <summary>The room the player is in; a room with status ROOM_STATUS_NONE when there is none.</summary>
	public GP_RTM_Room currentRoom
	{
		get { return _currentRoom; }
	}

	/// <summary>Makes a room and waits there for automatically matched opponents.</summary>
	public void FindMatch(int maxPlayers, int minPlayers, int variant)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] FindMatch: not signed in");
			ActionRoomCreated(GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED);
			return;
		}
		Console.WriteLine("[google play] looking for " + (minPlayers == maxPlayers ? minPlayers.ToString() : minPlayers + " to " + maxPlayers) + " opponent(s)");
		OpenRoom(GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING);
	}

	/// <summary>The friend picker: there is no one to pick on this device, so the room waits for an invited player.</summary>
	public void OpenInvitationBoxUI(int maxPlayers, int minPlayers)
	{
		if (!GooglePlayConnection.IsConnected)
		{
			Console.Error.WriteLine("[google play] OpenInvitationBoxUI: not signed in");
			ActionRoomCreated(GP_GamesStatusCodes.STATUS_CLIENT_RECONNECT_REQUIRED);
			return;
		}
		Console.WriteLine("[google play] invite players: no friends to pick; waiting for an invited player");
		OpenRoom(GP_RTM_RoomStatus.ROOM_STATUS_INVITING);
	}

	public void OpenInvitationInBoxUI()
	{
		Console.WriteLine("[google play] invitations: " + (_invitations.Count == 0 ? "none" : string.Join(", ", _invitations.Values)));
	}

	public void AcceptInviteToRoom(string invitationId)
	{
		if (invitationId == null || !_invitations.ContainsKey(invitationId))
		{
			Console.Error.WriteLine("[google play] AcceptInviteToRoom: no invitation " + invitationId);
			ActionRoomCreated(GP_GamesStatusCodes.STATUS_MULTIPLAYER_ERROR_INVALID_OPERATION);
			return;
		}
		_invitations.Remove(invitationId);
		OpenRoom(GP_RTM_RoomStatus.ROOM_STATUS_CONNECTING);
	}

	public void ShowWaitingRoomIntent()
	{
		List<string> names = new List<string>();
		foreach (GP_Partisipant p in _currentRoom.partisipants)
		{
			names.Add(p.DisplayName);
		}
		Console.WriteLine("[google play] waiting room: " + _currentRoom.status + " (" + string.Join(", ", names) + ")");
	}

	public void LeaveRoom()
	{
		if (_currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_NONE)
		{
			return;
		}
		string roomId = _currentRoom.id;
		_currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_DELETED;
		_currentRoom = new GP_RTM_Room();
		Console.WriteLine("[google play] left the room");
		ActionLeftRoom(new GP_RTM_Result(GP_GamesStatusCodes.STATUS_OK, roomId));
	}

	/// <summary>Sends the bytes to every other participant of an active room.</summary>
	public void SendDataToAll(byte[] data, GP_RTM_PackageType sendType)
	{
		if (_currentRoom.status != GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE)
		{
			Console.Error.WriteLine("[google play] SendDataToAll: the room is not active; " + (data == null ? 0 : data.Length) + " bytes dropped");
			return;
		}
		SendToPeers(data, sendType);
	}

	// ------------------------------------------------------------------ room changes
	// A transport between devices reaches the room through the methods below.

	/// <summary>Carries the bytes to the other participants. Nothing connects the devices yet.</summary>
	protected virtual void SendToPeers(byte[] data, GP_RTM_PackageType sendType)
	{
		Console.Error.WriteLine("[google play] SendDataToAll: no connection to the other participants; " + (data == null ? 0 : data.Length) + " bytes dropped");
	}

	/// <summary>Opens a new room holding the local player, leaving any room the player was in.</summary>
	protected void OpenRoom(GP_RTM_RoomStatus status)
	{
		if (_currentRoom.status != GP_RTM_RoomStatus.ROOM_STATUS_NONE)
		{
			_currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_DELETED;
		}
		GooglePlayerTemplate me = GooglePlayManager.instance.player;
		_roomCount++;
		GP_RTM_Room room = new GP_RTM_Room();
		room.id = "room_" + me.playerId + "_" + _roomCount;
		room.creatorId = ParticipantIdOf(me.playerId);
		room.status = status;
		room.partisipants.Add(new GP_Partisipant(room.creatorId, me.playerId, me.name, GP_RTM_ParticipantStatus.STATUS_JOINED));
		_currentRoom = room;
		ActionRoomCreated(GP_GamesStatusCodes.STATUS_OK);
		ActionRoomUpdated(_currentRoom);
	}

	/// <summary>An invitation from another player arrived.</summary>
	internal void InvitationReceived(string invitationId, string fromName)
	{
		_invitations[invitationId] = fromName;
		ActionInvitationReceived(invitationId);
	}

	/// <summary>Another player joined the room: it connects, and becomes active when full.</summary>
	internal void PeerJoined(string playerId, string name, int roomSize)
	{
		GooglePlayManager.instance.RememberPlayer(new GooglePlayerTemplate(playerId, name));
		_currentRoom.partisipants.Add(new GP_Partisipant(ParticipantIdOf(playerId), playerId, name, GP_RTM_ParticipantStatus.STATUS_JOINED));
		_currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_CONNECTING;
		ActionRoomUpdated(_currentRoom);
		if (_currentRoom.partisipants.Count >= roomSize)
		{
			_currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_ACTIVE;
			ActionRoomUpdated(_currentRoom);
		}
	}

	/// <summary>Bytes from another participant arrived.</summary>
	internal void DataReceived(string participantId, byte[] data)
	{
		ActionDataRecieved(new GP_RTM_Network_Package(participantId, data));
	}

	/// <summary>Another participant left the room (or its connection broke).</summary>
	internal void PeerLeft(string participantId, bool disconnected)
	{
		GP_Partisipant p = _currentRoom.GetPartisipantById(participantId);
		if (p == null)
		{
			return;
		}
		p.status = GP_RTM_ParticipantStatus.STATUS_LEFT;
		_currentRoom.partisipants.Remove(p);
		if (disconnected)
		{
			ActionPeersDisconnected(new string[] { participantId });
		}
		else
		{
			ActionPeerLeft(new string[] { participantId });
		}
	}

	internal static string ParticipantIdOf(string playerId)
	{
		return "p_" + playerId;
	}
}
