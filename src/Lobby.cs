using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// The PVP lobby. It joins the server's lobby, finds a room waiting for an opponent or opens one, keeps the friend
/// list in step with the rooms, and once two players share a room, or the wait for one ran out, hides itself and
/// shows the Start button. A room holds each side's name, id, hero and army under "HostPlayer..." and
/// "ClientPlayer...", and "AllowJoin" while it waits for an opponent.
/// </summary>
public class Lobby : MonoBehaviour
{
	private const string HOST = "Host";
	private const string CLIENT = "Client";
	private const string KEY_ALLOW_JOIN = "AllowJoin";

	[SerializeField] private ChallengeButton challengeButton;
	[SerializeField] private FriendList friendList;
	[SerializeField] private StartButton startButton;

	public bool showLobby = true;

	private bool pendingCreateRoom;
	private string joiningRoomName;

	public FriendList FriendList
	{
		get { return friendList; }
	}

	public StartButton StartButton
	{
		get { return startButton; }
	}

	/// <summary>
	/// True while a challenge opens its own room if no room waits for an opponent.
	/// </summary>
	public bool PendingCreateRoom
	{
		set { pendingCreateRoom = value; }
	}

	public string JoiningRoomName
	{
		set { joiningRoomName = value; }
	}

	void Start()
	{
		challengeButton.SetupButton(this);
		startButton.SetupButton(this);
		friendList.Lobby = this;
		startButton.Visible = false;

		Manager.PhotonNetworkManager.EventHandler += HandleNetworkEvent;
		Manager.PhotonNetworkManager.Connect();
		// Back from a battle whose rematch was wanted, the room may still hold both players; any other room is left.
		CheckOpponent();
		if (showLobby)
		{
			Manager.PhotonNetworkManager.LeaveRoom();
		}
		// The friend list, while it is shown, lists the friends that the signed-in user's account names.
		if (showLobby && Manager.FacebookWrapper.IsSessionValid())
		{
			Manager.FacebookWrapper.RequestFriends(result =>
			{
				friendList.ParseFriendList(result);
				friendList.UpdateRoomList();
			});
		}
	}

	void OnDestroy()
	{
		Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (Manager.PopupManager.IsShowing)
			{
				Manager.PopupManager.HideLastPopup();
			}
			else
			{
				Manager.PhotonNetworkManager.LeaveRoom();
				Manager.SceneManager.OnClickBack();
			}
		}
	}

	/// <summary>
	/// A challenge or a join starts only from the lobby itself, not from a room.
	/// </summary>
	public bool CheckValidConnectionState()
	{
		return Manager.PhotonNetworkManager.State == ClientState.JoinedLobby;
	}

	public void PressChallengeButton()
	{
		pendingCreateRoom = true;
		Hashtable waiting = new Hashtable();
		waiting[KEY_ALLOW_JOIN] = true;
		Manager.PhotonNetworkManager.JoinRandomRoom(waiting);
	}

	/// <summary>
	/// The join button has asked for the friend's room; no room of a challenge is opened meanwhile.
	/// </summary>
	public void PressJoinButton()
	{
		pendingCreateRoom = false;
		Debug.Log("Joining room " + joiningRoomName);
	}

	/// <summary>
	/// The battle starts: the energy is spent, and a battle against the computer no longer waits in a room.
	/// </summary>
	public void PressStartButton()
	{
		startButton.Visible = false;
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
		{
			Manager.PhotonNetworkManager.LeaveRoom();
		}
		Manager.UserProfileManager.PvpPoint -= UserProfileManager.PVP_POINT_CONSUME;
		Manager.SceneManager.OnClickContinue();
	}

	public void ShowLobby(bool show)
	{
		showLobby = show;
		challengeButton.Visible = show;
		friendList.gameObject.SetActive(show);
	}

	public void ShowPvpPointNotEnoughErrorPoup()
	{
		ShowErrorPopup("txt_PvpPointNotEnough");
	}

	public void ShowJoinRoomErrorPoup()
	{
		ShowErrorPopup("txt_JoinRoomFail");
	}

	private void ShowErrorPopup(string messageKey)
	{
		Localization localization = Localization.instance;
		Hashtable infoHash = new Hashtable();
		infoHash.Add("PopupIcon", "icon_caution");
		infoHash.Add("Title", " ");
		infoHash.Add("Message", localization.Get(messageKey));
		infoHash.Add("ConfirmButtonLabel", localization.Get("txt_Back"));
		infoHash.Add("CloseButtonVisible", "false");
		Manager.PopupManager.ShowPopup(PopupType.Message, null, infoHash);
	}

	private void HandleNetworkEvent(PhotonNetworkEvent e, object data)
	{
		PhotonNetworkManager network = Manager.PhotonNetworkManager;
		switch (e)
		{
		case PhotonNetworkEvent.JoinRandomRoomFailed:
			// No room waits for an opponent, so this player's room waits instead, unless the wait was given up.
			if (pendingCreateRoom)
			{
				pendingCreateRoom = false;
				network.CreateRoom(SideProperties(HOST, true));
			}
			break;

		case PhotonNetworkEvent.JoinedRoom:
			if (!network.IsHost())
			{
				network.SetRoomProperties(SideProperties(CLIENT, false));
			}
			break;

		case PhotonNetworkEvent.RoomListUpdated:
			friendList.UpdateRoomList();
			break;
		}

		CheckOpponent();
	}

	private Hashtable SideProperties(string side, bool allowJoin)
	{
		PVPProfile profile = Manager.UserProfileManager.PvpProfile;
		Hashtable properties = new Hashtable();
		properties[side + "Player"] = profile.PlayerName;
		properties[side + "PlayerID"] = string.Empty;
		properties[side + "PlayerHero"] = profile.HeroKey;
		properties[side + "PlayerArmy"] = profile.SelectedSummonArmy.ToArray();
		properties[KEY_ALLOW_JOIN] = allowJoin;
		return properties;
	}

	/// <summary>
	/// Once the other side of the room has written its profile, the battle is PVP against it, if the energy is there.
	/// </summary>
	private void CheckOpponent()
	{
		PhotonNetworkManager network = Manager.PhotonNetworkManager;
		Room room = network.CurrentRoom;
		string side = network.IsHost() ? CLIENT : HOST;
		if (!showLobby || room == null || room.PlayerCount < PhotonNetworkManager.MAX_PLAYERS || room.CustomProperties[side + "Player"] == null
			|| !Manager.UserProfileManager.EnoughPvpPoint())
		{
			return;
		}

		PVPProfile enemy = new PVPProfile(true);
		enemy.PlayerName = (string)room.CustomProperties[side + "Player"];
		enemy.HeroKey = (string)room.CustomProperties[side + "PlayerHero"];
		enemy.SelectedSummonArmy = new List<string>((string[])room.CustomProperties[side + "PlayerArmy"]);
		Manager.UserProfileManager.EnemyProfile = enemy;
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVP;

		ShowLobby(false);
		startButton.Visible = true;
	}
}
