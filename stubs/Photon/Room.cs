// Stand-in for Photon LoadBalancing's Room: a game room on the server, its players, its first player as the master
// client, and its custom properties.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
	public class Room
	{
		public Room(string name, byte maxPlayers, Hashtable customProperties)
		{
			Name = name;
			MaxPlayers = maxPlayers;
			CustomProperties = customProperties == null ? new Hashtable() : (Hashtable)customProperties.Clone();
			Players = new Dictionary<int, Player>();
		}

		public string Name { get; private set; }
		public byte MaxPlayers { get; private set; }
		public Hashtable CustomProperties { get; private set; }
		public Dictionary<int, Player> Players { get; private set; }
		public int MasterClientId { get; internal set; }

		public int PlayerCount
		{
			get { return Players.Count; }
		}
	}
}
