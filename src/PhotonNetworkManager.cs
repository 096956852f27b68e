using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// The game's Photon connection: the lobby's room list, rooms of two players to create, join and leave, and the
/// events of the other player. The server's answers come as EventHandler events, the other player's game events as
/// CustomEventHandler events, both in Update. The master client of the room is the host; a player in no room
/// decides alone, so counts as the host.
/// </summary>
public class PhotonNetworkManager : MonoBehaviour
{
	public const byte MAX_PLAYERS = 2;

	public delegate void PhotonEventHandler(PhotonNetworkEvent e, object data);
	public delegate void PhotonCustomEventHandler(byte eventCode, Hashtable evData);

	public event PhotonEventHandler EventHandler;
	public event PhotonCustomEventHandler CustomEventHandler;

	private LoadBalancingClient client = new LoadBalancingClient();

	public ClientState State
	{
		get { return client.State; }
	}

	public Room CurrentRoom
	{
		get { return client.CurrentRoom; }
	}

	public Dictionary<string, Room> Rooms
	{
		get { return client.RoomInfoList; }
	}

	void Awake()
	{
		client.JoinedRoom += () => Raise(PhotonNetworkEvent.JoinedRoom, client.CurrentRoom);
		client.JoinRoomFailed += () => Raise(PhotonNetworkEvent.JoinRoomFailed, null);
		client.JoinRandomFailed += () => Raise(PhotonNetworkEvent.JoinRandomRoomFailed, null);
		client.PlayerJoined += player => Raise(PhotonNetworkEvent.PlayerJoined, player);
		client.PlayerLeft += player => Raise(PhotonNetworkEvent.PlayerLeft, player);
		client.RoomListUpdated += () => Raise(PhotonNetworkEvent.RoomListUpdated, null);
		client.EventReceived += ReceiveEvent;
	}

	void Update()
	{
		client.Service();
	}

	void OnApplicationQuit()
	{
		client.Disconnect();
	}

	public bool IsHost()
	{
		return client.CurrentRoom == null || client.CurrentRoom.MasterClientId == client.LocalPlayer.ID;
	}

	public void Connect()
	{
		client.Connect();
	}

	public void CreateRoom(Hashtable roomProperties)
	{
		client.OpCreateRoom(MAX_PLAYERS, roomProperties);
	}

	public void JoinRoom(string roomName)
	{
		client.OpJoinRoom(roomName);
	}

	public void JoinRandomRoom(Hashtable expectedRoomProperties)
	{
		client.OpJoinRandomRoom(expectedRoomProperties);
	}

	public void LeaveRoom()
	{
		client.OpLeaveRoom();
	}

	public void SetRoomProperties(Hashtable roomProperties)
	{
		client.OpSetCustomPropertiesOfRoom(roomProperties);
	}

	/// <summary>
	/// Sends a game event to the other player of the room.
	/// </summary>
	public void SendEvent(byte eventCode, Hashtable evData)
	{
		client.OpRaiseEvent(eventCode, Stamped(eventCode, evData));
	}

	/// <summary>
	/// True when a received table is the event of that code.
	/// </summary>
	public bool IsEvent(byte eventCode, Hashtable evData)
	{
		return object.Equals(evData[(int)ParamKeyBasic.Code], (int)eventCode);
	}

	/// <summary>
	/// Hands a game event to this device's handlers, as one from the other player is handed.
	/// </summary>
	public void ReceiveEvent(byte eventCode, Hashtable evData)
	{
		if (CustomEventHandler != null)
		{
			CustomEventHandler(eventCode, Stamped(eventCode, evData));
		}
	}

	/// <summary>
	/// A copy of the table that carries the event's code under ParamKeyBasic.Code, written by number as it arrives;
	/// the caller's table is left as it is, so an answer sent on a received table does not change it for the other
	/// handlers of that event.
	/// </summary>
	private Hashtable Stamped(byte eventCode, Hashtable evData)
	{
		Hashtable stamped = (Hashtable)evData.Clone();
		stamped[(int)ParamKeyBasic.Code] = (int)eventCode;
		return stamped;
	}

	private void Raise(PhotonNetworkEvent e, object data)
	{
		if (EventHandler != null)
		{
			EventHandler(e, data);
		}
	}
}
