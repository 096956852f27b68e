// Stand-in for Photon LoadBalancing's client and, behind it, the game's server: no address is dialled; the rooms are
// one list shared by the clients of this process. A client joins the lobby, creates, joins and leaves rooms, sets room
// properties and raises events to the other players of its room. The server's answers and the other players' events
// wait in the client until its Service runs, as they would wait in the network. A raised table travels as Photon
// sends it: each receiver gets its own copy, where an enum key or value arrives as its number, and a value of the game's
// own types (a position, an MP state) as the receiver's type of that name, field by field, as Photon rebuilds a
// registered type on the other side (the start program's second phone holds its own copy of the game's types).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public class LoadBalancingClient
	{
		private static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
		private static readonly List<LoadBalancingClient> clients = new List<LoadBalancingClient>();
		private static int lastPlayerId;
		private static int lastRoomId;

		private readonly Queue<System.Action> incoming = new Queue<System.Action>();

		public event System.Action JoinedRoom;
		public event System.Action JoinRoomFailed;
		public event System.Action JoinRandomFailed;
		public event System.Action<Player> PlayerJoined;
		public event System.Action<Player> PlayerLeft;
		public event System.Action RoomListUpdated;
		public event System.Action<byte, Hashtable> EventReceived;

		public ClientState State { get; private set; }
		public Room CurrentRoom { get; private set; }
		public Player LocalPlayer { get; private set; }

		/// <summary>The rooms on the server, as the lobby lists them; none while disconnected.</summary>
		public Dictionary<string, Room> RoomInfoList
		{
			get { return State == ClientState.Disconnected ? new Dictionary<string, Room>() : new Dictionary<string, Room>(rooms); }
		}

		/// <summary>Joins the server's lobby as a new player; the room list follows.</summary>
		public void Connect()
		{
			if (State != ClientState.Disconnected) return;
			LocalPlayer = new Player(++lastPlayerId);
			clients.Add(this);
			State = ClientState.JoinedLobby;
			Post(this, () => Raise(RoomListUpdated));
		}

		/// <summary>Leaves the room and the server; what was still waiting is dropped.</summary>
		public void Disconnect()
		{
			if (State == ClientState.Disconnected) return;
			OpLeaveRoom();
			clients.Remove(this);
			incoming.Clear();
			State = ClientState.Disconnected;
		}

		/// <summary>Creates a room that the server names, and enters it as its master client.</summary>
		public void OpCreateRoom(byte maxPlayers, Hashtable customRoomProperties)
		{
			if (State != ClientState.JoinedLobby) return;
			Room room = new Room("Room" + ++lastRoomId, maxPlayers, customRoomProperties);
			rooms[room.Name] = room;
			Enter(room);
		}

		/// <summary>Enters the named room; it fails when the room is gone or full.</summary>
		public void OpJoinRoom(string roomName)
		{
			if (State != ClientState.JoinedLobby) return;
			Room room;
			if (rooms.TryGetValue(roomName, out room) && room.PlayerCount < room.MaxPlayers) Enter(room);
			else Post(this, () => Raise(JoinRoomFailed));
		}

		/// <summary>Enters the first room with a free place whose properties hold every expected value.</summary>
		public void OpJoinRandomRoom(Hashtable expectedCustomRoomProperties)
		{
			if (State != ClientState.JoinedLobby) return;
			foreach (Room room in rooms.Values)
			{
				if (room.PlayerCount < room.MaxPlayers && Matches(room.CustomProperties, expectedCustomRoomProperties))
				{
					Enter(room);
					return;
				}
			}
			Post(this, () => Raise(JoinRandomFailed));
		}

		/// <summary>Leaves the room: an empty room is closed, and the next player becomes the master client.</summary>
		public void OpLeaveRoom()
		{
			Room room = CurrentRoom;
			if (room == null) return;
			Player player = LocalPlayer;
			room.Players.Remove(player.ID);
			CurrentRoom = null;
			State = ClientState.JoinedLobby;
			if (room.PlayerCount == 0) rooms.Remove(room.Name);
			else if (room.MasterClientId == player.ID) room.MasterClientId = new List<int>(room.Players.Keys)[0];
			foreach (LoadBalancingClient other in InRoom(room)) Post(other, () => Raise(other.PlayerLeft, player));
			RoomListChanged();
		}

		/// <summary>Sets properties of the room; a null value removes one.</summary>
		public void OpSetCustomPropertiesOfRoom(Hashtable propertiesToSet)
		{
			if (CurrentRoom == null) return;
			foreach (DictionaryEntry entry in propertiesToSet)
			{
				if (entry.Value == null) CurrentRoom.CustomProperties.Remove(entry.Key);
				else CurrentRoom.CustomProperties[entry.Key] = entry.Value;
			}
			RoomListChanged();
		}

		/// <summary>Sends an event to the other players of the room.</summary>
		public void OpRaiseEvent(byte eventCode, Hashtable customEventContent)
		{
			if (CurrentRoom == null) return;
			foreach (LoadBalancingClient other in InRoom(CurrentRoom))
			{
				if (other == this || other.EventReceived == null) continue;
				AssemblyLoadContext receiver = AssemblyLoadContext.GetLoadContext(other.EventReceived.Method.DeclaringType.Assembly);
				Hashtable sent = new Hashtable();
				foreach (DictionaryEntry entry in customEventContent) sent[AsSent(entry.Key, receiver)] = AsSent(entry.Value, receiver);
				Post(other, () => Raise(other.EventReceived, eventCode, sent));
			}
		}

		/// <summary>Delivers what came from the server since the last call.</summary>
		public void Service()
		{
			while (incoming.Count > 0) incoming.Dequeue()();
		}

		private void Enter(Room room)
		{
			if (room.PlayerCount == 0) room.MasterClientId = LocalPlayer.ID;
			room.Players[LocalPlayer.ID] = LocalPlayer;
			CurrentRoom = room;
			State = ClientState.Joined;
			Player player = LocalPlayer;
			foreach (LoadBalancingClient other in InRoom(room))
			{
				if (other == this) Post(this, () => Raise(JoinedRoom));
				else Post(other, () => Raise(other.PlayerJoined, player));
			}
			RoomListChanged();
		}

		private static bool Matches(Hashtable properties, Hashtable expected)
		{
			if (expected == null) return true;
			foreach (DictionaryEntry entry in expected)
				if (!Equals(properties[entry.Key], entry.Value)) return false;
			return true;
		}

		private static IEnumerable<LoadBalancingClient> InRoom(Room room)
		{
			return clients.FindAll(c => c.CurrentRoom == room);
		}

		private static void RoomListChanged()
		{
			foreach (LoadBalancingClient client in clients) Post(client, () => Raise(client.RoomListUpdated));
		}

		private static void Post(LoadBalancingClient client, System.Action delivery)
		{
			client.incoming.Enqueue(delivery);
		}

		private static object AsSent(object value, AssemblyLoadContext receiver)
		{
			if (value is Enum) return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
			if (value == null) return null;
			Type type = value.GetType();
			foreach (Assembly assembly in receiver.Assemblies)
			{
				if (assembly == type.Assembly || assembly.GetName().Name != type.Assembly.GetName().Name) continue;
				object copy = Activator.CreateInstance(assembly.GetType(type.FullName));
				foreach (FieldInfo field in type.GetFields()) copy.GetType().GetField(field.Name).SetValue(copy, field.GetValue(value));
				return copy;
			}
			return value;
		}

		private static void Raise(System.Action handler)
		{
			if (handler != null) handler();
		}

		private static void Raise<T>(System.Action<T> handler, T argument)
		{
			if (handler != null) handler(argument);
		}

		private static void Raise(System.Action<byte, Hashtable> handler, byte eventCode, Hashtable content)
		{
			if (handler != null) handler(eventCode, content);
		}
	}
}
