// Stand-in for the Android native plugin's Google Play real-time multiplayer: the room, its status and participants, and the room events, between two copies of the game on this machine.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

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
	STATUS_JOINED,
	STATUS_LEFT
}

public enum GP_RTM_PackageType
{
	RELIABLE
}

public class GP_Partisipant
{
	public string id;
	public string playerId;
	public string DisplayName;
	public GP_RTM_ParticipantStatus status = GP_RTM_ParticipantStatus.STATUS_JOINED;

	public GP_Partisipant(string id, string playerId, string displayName)
	{
		this.id = id;
		this.playerId = playerId;
		this.DisplayName = displayName;
	}
}

public class GP_RTM_Room
{
	public string id = string.Empty;
	public GP_RTM_RoomStatus status = GP_RTM_RoomStatus.ROOM_STATUS_NONE;
	public List<GP_Partisipant> partisipants = new List<GP_Partisipant>();
}

/// <summary>That the player left the room; the game reads nothing from it.</summary>
public class GP_RTM_Result
{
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
		Send("JOINED", invitationId);
		PeerJoined(_peerId, _peerName, 2);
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
		LeavePeer();
		_currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_DELETED;
		_currentRoom = new GP_RTM_Room();
		Console.WriteLine("[google play] left the room");
		ActionLeftRoom(new GP_RTM_Result());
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

	/// <summary>Carries the bytes to the other copy.</summary>
	protected virtual void SendToPeers(byte[] data, GP_RTM_PackageType sendType)
	{
		if (!Send("DATA", Convert.ToBase64String(data)))
		{
			Console.Error.WriteLine("[google play] SendDataToAll: no connection to the other participants; " + data.Length + " bytes dropped");
		}
	}

	/// <summary>Opens a new room holding the local player, leaving any room the player was in.</summary>
	protected void OpenRoom(GP_RTM_RoomStatus status)
	{
		if (_currentRoom.status != GP_RTM_RoomStatus.ROOM_STATUS_NONE)
		{
			LeavePeer();
			_currentRoom.status = GP_RTM_RoomStatus.ROOM_STATUS_DELETED;
		}
		GooglePlayerTemplate me = GooglePlayManager.instance.player;
		_roomCount++;
		GP_RTM_Room room = new GP_RTM_Room();
		room.id = "room_" + me.playerId + "_" + _roomCount;
		room.status = status;
		room.partisipants.Add(new GP_Partisipant(ParticipantIdOf(me.playerId), me.playerId, me.name));
		_currentRoom = room;
		ActionRoomCreated(GP_GamesStatusCodes.STATUS_OK);
		ActionRoomUpdated(_currentRoom);
		Announce();
	}

	/// <summary>An invitation from another player arrived.</summary>
	internal void InvitationReceived(string invitationId, string fromName)
	{
		_invitations[invitationId] = fromName;
		Console.WriteLine("[google play] invitation from " + fromName);
		ActionInvitationReceived(invitationId);
	}

	/// <summary>Another player joined the room: it connects, and becomes active when full.</summary>
	internal void PeerJoined(string playerId, string name, int roomSize)
	{
		GooglePlayManager.instance.RememberPlayer(new GooglePlayerTemplate(playerId, name));
		_currentRoom.partisipants.Add(new GP_Partisipant(ParticipantIdOf(playerId), playerId, name));
		Console.WriteLine("[google play] " + name + " joined the room");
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
		GP_Partisipant p = _currentRoom.partisipants.Find(x => x.id == participantId);
		if (p == null)
		{
			return;
		}
		p.status = GP_RTM_ParticipantStatus.STATUS_LEFT;
		_currentRoom.partisipants.Remove(p);
		Console.WriteLine("[google play] " + p.DisplayName + " left the room");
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

	// ------------------------------------------------------------------ the other copy
	// Two copies of the game meet on 127.0.0.1 at the port GAME_BATTLE_PORT: the first to come listens, the other
	// connects. They send lines of tab-separated words: HELLO id name, FIND, INVITE id, JOINED [id], LEAVE,
	// DATA base64. The socket's thread only queues what arrives; Update raises it during the game's frames.

	private readonly ConcurrentQueue<string[]> _arrived = new ConcurrentQueue<string[]>();
	private readonly object _lock = new object();
	private StreamWriter _writer;
	private Thread _link;
	private string _peerId;
	private string _peerName;
	private string _invitationSent;

	/// <summary>Signed in, the player can be matched and invited: the link to the other copy opens.</summary>
	internal void Open()
	{
		int port = AN_LocalSettings.BattlePort;
		if (_link != null || port == 0)
		{
			return;
		}
		_link = new Thread(() => Link(port));
		_link.IsBackground = true;
		_link.Start();
	}

	private void Link(int port)
	{
		while (true)
		{
			TcpClient client = new TcpClient();
			try
			{
				client.Connect(IPAddress.Loopback, port);
				// A connection to itself, which the system makes when no one listens on a port it also hands out.
				if (((IPEndPoint)client.Client.LocalEndPoint).Port == port)
				{
					throw new SocketException();
				}
			}
			catch (SocketException)
			{
				client.Dispose();
				TcpListener listener = new TcpListener(IPAddress.Loopback, port);
				try
				{
					listener.Start();
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
					continue;
				}
				finally
				{
					listener.Stop();
				}
			}
			using (client)
			{
				StreamReader reader = new StreamReader(client.GetStream());
				lock (_lock)
				{
					_writer = new StreamWriter(client.GetStream());
					_writer.AutoFlush = true;
				}
				_arrived.Enqueue(new string[] { "LINK" });
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						_arrived.Enqueue(line.Split('\t'));
					}
				}
				catch (IOException)
				{
				}
				lock (_lock)
				{
					_writer = null;
				}
				_arrived.Enqueue(new string[] { "GONE" });
			}
		}
	}

	private bool Send(params string[] words)
	{
		lock (_lock)
		{
			if (_writer == null)
			{
				return false;
			}
			try
			{
				_writer.WriteLine(string.Join("\t", words));
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}
	}

	/// <summary>Tells the other copy, once it has said who it is, what the room waits for: an automatic match or the
	/// invited player.</summary>
	private void Announce()
	{
		if (_peerId == null)
		{
			return;
		}
		if (_currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING)
		{
			Send("FIND");
		}
		else if (_currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_INVITING)
		{
			_invitationSent = "inv_" + _currentRoom.id;
			Send("INVITE", _invitationSent);
		}
	}

	/// <summary>Tells the other copy this player leaves, when it is in the room or invited to it.</summary>
	private void LeavePeer()
	{
		if (_currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_INVITING || PeerInRoom)
		{
			Send("LEAVE");
		}
	}

	private bool PeerInRoom
	{
		get { return _peerId != null && _currentRoom.partisipants.Exists(x => x.id == ParticipantIdOf(_peerId)); }
	}

	// The room holds the player alone, and another copy is there to join it.
	private bool Waiting
	{
		get { return _currentRoom.partisipants.Count == 1 && _peerId != null; }
	}

	void Update()
	{
		string[] m;
		while (_arrived.TryDequeue(out m))
		{
			switch (m[0])
			{
				case "LINK":
					GooglePlayerTemplate me = GooglePlayManager.instance.player;
					Send("HELLO", me.playerId, me.name);
					break;
				case "HELLO":
					_peerId = m[1];
					_peerName = m[2];
					Announce();
					break;
				case "FIND":
					if (Waiting && _currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING)
					{
						Send("JOINED");
						PeerJoined(_peerId, _peerName, 2);
					}
					break;
				case "INVITE":
					InvitationReceived(m[1], _peerName);
					break;
				case "JOINED":
					if (Waiting && (m.Length == 1 ? _currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_AUTO_MATCHING
						: _currentRoom.status == GP_RTM_RoomStatus.ROOM_STATUS_INVITING && m[1] == _invitationSent))
					{
						PeerJoined(_peerId, _peerName, 2);
					}
					break;
				case "DATA":
					if (PeerInRoom)
					{
						DataReceived(ParticipantIdOf(_peerId), Convert.FromBase64String(m[1]));
					}
					break;
				case "LEAVE":
				case "GONE":
					_invitations.Clear();
					if (_peerId != null)
					{
						PeerLeft(ParticipantIdOf(_peerId), false);
					}
					if (m[0] == "GONE")
					{
						_peerId = null;
					}
					break;
			}
		}
	}
}
