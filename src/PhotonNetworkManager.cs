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
		client.EventReceived += (eventCode, evData) =>
		{
			if (CustomEventHandler != null)
			{
				CustomEventHandler(eventCode, evData);
			}
		};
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
	/// Sends a game event to the other player of the room. The table carries the event's code under
	/// ParamKeyBasic.Code, written by number as it arrives, so a received table that is sent on as another event no
	/// longer reads as the first.
	/// </summary>
	public void SendEvent(byte eventCode, Hashtable evData)
	{
		evData[(int)ParamKeyBasic.Code] = (int)eventCode;
		client.OpRaiseEvent(eventCode, evData);
	}

	/// <summary>
	/// True when a received table is the event of that code.
	/// </summary>
	public bool IsEvent(byte eventCode, Hashtable evData)
	{
		return object.Equals(evData[(int)ParamKeyBasic.Code], (int)eventCode);
	}

	private void Raise(PhotonNetworkEvent e, object data)
	{
		if (EventHandler != null)
		{
			EventHandler(e, data);
		}
	}
}
