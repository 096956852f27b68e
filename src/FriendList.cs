/*
 * Keeps a list of friends who are currently in Photon rooms. ParseFriendList fills friendDict (uid
 * to name) and friendPic (uid to picture URL) from an ArrayList of hashtables. UpdateRoomList
 * walks the rooms and, for each HostPlayer or ClientPlayer property whose value matches a friend
 * name, reuses or creates a FriendListItem. Items missing after a pass are destroyed, and the
 * table is asked to reposition. Start must run before either call, because it creates all four
 * dictionaries.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class FriendList : MonoBehaviour {

	[SerializeField] private GameObject						friendListItemObject;
	[SerializeField] private UITable						table;
	
	/// <summary>
	/// Keyed by uid string with the display name as value; room players are matched against the
	/// values, not the keys.
	/// </summary>
	Dictionary<string, string>								friendDict;
	Dictionary<string, string>								friendPic;
	Dictionary<string, ExitGames.Client.Photon.LoadBalancing.Room>		roomList;
	/// <summary>
	/// Keyed by room name joined with "HostPlayer" or "ClientPlayer", so each room yields at most
	/// two rows.
	/// </summary>
	Dictionary<string, FriendListItem>						playerList;
	
	private Lobby lobby;
	
	public Dictionary<string, FriendListItem> PlayerList 
	{
		get { return playerList;}
		set { playerList = value;}
	}
	
	public Dictionary<string, string> FriendDict
	{
		get { return friendDict;}
		set { friendDict = value;}
	}
	
	public Lobby Lobby
	{
		get { return lobby;}
		set { lobby = value;}
	}
	
	public void Start () 
	{
		roomList = new Dictionary<string, ExitGames.Client.Photon.LoadBalancing.Room>();
		playerList = new Dictionary<string, FriendListItem>();
		friendDict = new Dictionary<string, string>();
		friendPic = new Dictionary<string, string>();
	}
	
	public void UpdateRoomList()
	{
		Dictionary<string, ExitGames.Client.Photon.LoadBalancing.Room> newRoomList = new Dictionary<string, ExitGames.Client.Photon.LoadBalancing.Room>();	
		Dictionary<string, FriendListItem> newPlayerList = new Dictionary<string, FriendListItem>();
			
		// With no rooms, newPlayerList stays empty and the loop below destroys every existing row.
		if (Manager.PhotonNetworkManager.Rooms.Count > 0)
		{
			var rooms = Manager.PhotonNetworkManager.Rooms;
			
			foreach (var pair in rooms)
			{
				newRoomList.Add(pair.Key, pair.Value);
				// A room seen on the last pass may reuse its existing rows; a room that is new
				// this pass always instantiates fresh rows.
				if (roomList.ContainsKey(pair.Key))
				{
					foreach (DictionaryEntry item in pair.Value.CustomProperties)
					{
						if (item.Key.Equals("HostPlayer")||item.Key.Equals("ClientPlayer"))
						{
							
							// Membership is decided by display name, while the picture is looked
							// up by the uid in the matching HostPlayerID or ClientPlayerID
							// property, with an empty URL when no picture is known.
							if ( friendDict.ContainsValue((string)item.Value ))
							{	
								string playerPic = String.Empty;
								if (item.Key.Equals("HostPlayer")){
								playerPic = friendPic.ContainsKey((string)pair.Value.CustomProperties["HostPlayerID"])?friendPic[(string)pair.Value.CustomProperties["HostPlayerID"]]:string.Empty;										
								}
								else{
								playerPic = friendPic.ContainsKey((string)pair.Value.CustomProperties["ClientPlayerID"])?friendPic[(string)pair.Value.CustomProperties["ClientPlayerID"]]:string.Empty;
								}
								FriendListItem friendItem;
								// A reused row is set up again and reactivated, since
								// HideFriendList may have deactivated it.
								if (playerList.ContainsKey(pair.Key+item.Key))
								{
									friendItem = playerList[pair.Key+item.Key];
									friendItem.SetupItem(lobby, pair.Value, (string)item.Value, playerPic);
									friendItem.gameObject.SetActiveRecursively(true);
								}
								else
								{
							       		var itemObject = (GameObject)Instantiate(friendListItemObject);
									friendItem = itemObject.GetComponent<FriendListItem>();
									friendItem.SetupItem(lobby, pair.Value, (string)item.Value, playerPic);
									friendItem.transform.parent = transform;
									friendItem.transform.localScale = Vector3.one;
								}
							
								newPlayerList.Add(pair.Key+(String)item.Key, friendItem);
							}
						}
				}
			}
				else
				{
					foreach (DictionaryEntry item in pair.Value.CustomProperties)
					{
						if (item.Key.Equals("HostPlayer")||item.Key.Equals("ClientPlayer"))
						{
							if ( friendDict.ContainsValue((string)item.Value ))
							{	
								string playerPic = String.Empty;
								if (item.Key.Equals("HostPlayer")){
								playerPic = friendPic.ContainsKey((string)pair.Value.CustomProperties["HostPlayerID"])?friendPic[(string)pair.Value.CustomProperties["HostPlayerID"]]:string.Empty;										
								}
								else{
								playerPic = friendPic.ContainsKey((string)pair.Value.CustomProperties["ClientPlayerID"])?friendPic[(string)pair.Value.CustomProperties["ClientPlayerID"]]:string.Empty;
								}
								GameObject newItemObject = (GameObject)Instantiate(friendListItemObject);
								FriendListItem newItem = newItemObject.GetComponent<FriendListItem>();
								
								newItem.SetupItem(lobby, pair.Value, (string)item.Value, playerPic);
								newItem.transform.parent = transform;
								newItem.transform.localScale = Vector3.one;

								newPlayerList.Add(pair.Key+(string)item.Key, newItem);
							}
						}
					}
				}
			}
		}
		
		
		// Rows from the old list that were not carried into the new one are destroyed before the
		// lists are swapped.
		foreach (var pair in playerList)
		{
			if (!newPlayerList.ContainsKey(pair.Key))
			{
				UnityEngine.GameObject.Destroy(pair.Value.gameObject);
			}
		}
		
		
		roomList = newRoomList;
		playerList = newPlayerList;
		table.repositionNow = true;
	}
	
	/// <summary>
	/// Rows are only deactivated; the next UpdateRoomList reactivates or destroys them.
	/// </summary>
	public void HideFriendList()
	{
		foreach (var pair in playerList)
		{
			pair.Value.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void ParseFriendList(object result)
	{
		// Only an ArrayList result is parsed; any other shape is just logged.
		if (result is ArrayList)
		{
			ParseArray(0, (ArrayList)result);
		}
		else
		{
			Debug.Log(gameObject.name + " result partten not match");
		}
	}
	
	private void ParseHash(int level, Hashtable hash)
	{
		string playerUID = string.Empty;
		string playerName = string.Empty;
		string playerPic = string.Empty;
		
		foreach (DictionaryEntry item in hash)
		{
			if ((string)item.Key == "uid")
			{
				// The uid arrives as a double and is turned into the string used as the key in
				// both dictionaries.
				playerUID = ((double)item.Value).ToString();
			}
			else if ((string)item.Key == "name")
			{
				playerName = (string)item.Value;
			}
			else if ((string)item.Key == "pic_square")
			{
				playerPic = (string)item.Value;
			}
		}
		
		// The first entry for a uid wins and later duplicates are ignored; name and picture are
		// added together, so both dictionaries share the same keys.
		if (!friendDict.ContainsKey(playerUID))
		{
			Debug.Log("friend add "+playerUID + ":" + playerName +":" + playerPic);
			friendDict.Add(playerUID, playerName);
			friendPic.Add(playerUID, playerPic);			
		}
		
		Debug.Log("end Call ===== " + level);
	}

	private void ParseArray(int level, ArrayList list)
	{
		// Each element is cast to Hashtable; level is passed through only for the log line.
		foreach (Hashtable friend in list)
		{
			ParseHash(level, friend);
		
		}
	}
}
