using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;

public class PvpTests : IDisposable
{
	private readonly List<LoadBalancingClient> devices = new List<LoadBalancingClient>();

	public void Dispose()
	{
		foreach (LoadBalancingClient device in devices) device.Disconnect();
		FacebookManager.sessionAnswer = () => false;
	}

	/// <summary>Another phone on the same server, in the lobby.</summary>
	private LoadBalancingClient OtherDevice()
	{
		LoadBalancingClient device = new LoadBalancingClient();
		device.Connect();
		devices.Add(device);
		return device;
	}

	/// <summary>A friend's phone waiting in its own room, or playing in one that takes no one.</summary>
	private LoadBalancingClient FriendRoom(string name, bool allowJoin)
	{
		LoadBalancingClient device = OtherDevice();
		Hashtable properties = new Hashtable();
		properties["HostPlayer"] = name;
		properties["HostPlayerID"] = "";
		properties["HostPlayerHero"] = "Hero2";
		properties["HostPlayerArmy"] = new[] { "G02" };
		properties["AllowJoin"] = allowJoin;
		device.OpCreateRoom(2, properties);
		return device;
	}

	private static Lobby EnterLobby(bool facebookSession)
	{
		FacebookManager.sessionAnswer = () => facebookSession;
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Map);
		Play.Reach("Map");
		Play.Tap("LobbyButton");
		Play.Reach("Lobby");
		return Play.Find<Lobby>("Lobby");
	}

	private static void Friends(Lobby lobby, params string[] names)
	{
		ArrayList result = new ArrayList();
		for (int i = 0; i < names.Length; i++)
		{
			Hashtable friend = new Hashtable();
			friend["uid"] = (double)(i + 1);
			friend["name"] = names[i];
			friend["pic_square"] = "";
			result.Add(friend);
		}
		lobby.FriendList.ParseFriendList(result);
	}

	private const string JOIN = "Lobby/friendList/friendListItemObject/button";

	private static string Message()
	{
		return Play.Find<UILabel>("message").text;
	}

	[Fact]
	public void EnergyBarShowsTheWaitForTheNextPoint()
	{
		Play.NewGame();
		EnterLobby(false);
		Assert.Equal(" ", Play.Find<UILabel>("timeText").text);
		Assert.Equal(1f, Play.Find<UIFilledSprite>("energySprite").fillAmount);
		Manager.UserProfileManager.PvpPoint = 60;
		Play.Wait(0.1f);
		Assert.Equal("0:30", Play.Find<UILabel>("timeText").text);
		Assert.Equal(60 / 90f, Play.Find<UIFilledSprite>("energySprite").fillAmount);
	}

	[Fact]
	public void EnergyComesBackAPointAnIntervalUpToTheMostAlsoWhileClosed()
	{
		Play.NewGame();
		Manager.UserProfileManager.PvpPoint = 30;
		Play.Wait(0.1f);
		EncryptedPlayerPrefs.SetString(UserProfileManager.KEY_LASTPVPTIME, DateTime.UtcNow.AddSeconds(-65).Ticks.ToString());
		Play.Restart();
		Assert.Equal(32, Manager.UserProfileManager.PvpPoint);
		Assert.Equal(25, Manager.NetworkEventManager.GetNextPvpRemainTime());
		EncryptedPlayerPrefs.SetString(UserProfileManager.KEY_LASTPVPTIME, DateTime.UtcNow.AddHours(-1).Ticks.ToString());
		Play.Restart();
		Assert.Equal(90, Manager.UserProfileManager.PvpPoint);
	}

	[Fact]
	public void ChallengeWithNoOpponentTimesOutIntoABattleAgainstTheComputer()
	{
		Play.NewGame();
		EnterLobby(true);
		Play.Tap("challengeButton");
		Play.Wait(1f);
		Assert.Equal("Waiting for an opponent...", Message());
		Assert.Equal(1, Manager.PhotonNetworkManager.CurrentRoom.PlayerCount);
		Assert.Matches("^[0-9]+$", Play.Find<UILabel>("countDownMessage").text);
		Play.Wait(60f);
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal(GamePlayMode.FakePVP, Manager.UserProfileManager.GetSelectedProfile().GameMode);
		Assert.Equal("CPU", Manager.UserProfileManager.EnemyProfile.PlayerName);
		Assert.Null(GameObject.Find("challengeButton"));
		Play.Tap("startButton");
		Play.Reach("PlayGame");
		Assert.Equal(60, Manager.UserProfileManager.PvpPoint);
		Assert.Empty(Manager.PhotonNetworkManager.Rooms);
	}

	[Fact]
	public void ChallengeChecksTheSessionThenTheEnergyAndNothingOutsideTheLobby()
	{
		Play.NewGame();
		Manager.UserProfileManager.PvpPoint = 10;
		EnterLobby(false);
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.Equal("Log in to Facebook to challenge other players.", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		FacebookManager.sessionAnswer = () => true;
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.Equal("Not enough energy for a battle. Energy comes back over time.", Message());
		Assert.Null(Manager.PhotonNetworkManager.CurrentRoom);
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Manager.UserProfileManager.PvpPoint = 90;
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		FacebookManager.sessionAnswer = () => false;
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.Single(Engine.SceneRoots(), root => root.name == "LobbyPopup");
		Assert.Equal("Waiting for an opponent...", Message());
	}

	[Fact]
	public void ChallengeMeetsAPlayerWaitingInARoom()
	{
		Play.NewGame();
		LoadBalancingClient friend = FriendRoom("Alice", true);
		EnterLobby(true);
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal(2, friend.CurrentRoom.PlayerCount);
		Assert.Equal("Player", friend.CurrentRoom.CustomProperties["ClientPlayer"]);
		Assert.Equal(false, friend.CurrentRoom.CustomProperties["AllowJoin"]);
		Assert.Equal(GamePlayMode.PVP, Manager.UserProfileManager.GetSelectedProfile().GameMode);
		Assert.Equal("Alice", Manager.UserProfileManager.EnemyProfile.PlayerName);
		Assert.Equal(new List<string> { "G02" }, Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy);
		Assert.NotNull(GameObject.Find("startButton"));
	}

	[Fact]
	public void FriendListShowsFriendsInRoomsAndAClosedRoomAsPlaying()
	{
		Play.NewGame();
		Lobby lobby = EnterLobby(false);
		Friends(lobby, "Alice", "Bob");
		FriendRoom("Alice", true);
		FriendRoom("Bob", false);
		FriendRoom("Carol", true);
		Play.Wait(0.1f);
		Assert.Equal(new[] { "Alice", "Join", "Bob", "Playing" }, Array.ConvertAll(lobby.FriendList.GetComponentsInChildren<UILabel>(), label => label.text));
	}

	[Fact]
	public void JoiningAFriendsRoomNeedsEnergyShowsAFailureAndClosesWhenBothAreIn()
	{
		Play.NewGame();
		Lobby lobby = EnterLobby(false);
		Friends(lobby, "Alice", "Bob");
		LoadBalancingClient alice = FriendRoom("Alice", true);
		Play.Wait(0.1f);
		Manager.UserProfileManager.PvpPoint = 10;
		Play.Tap(JOIN);
		Play.Wait(0.5f);
		Assert.Equal("Not enough energy for a battle. Energy comes back over time.", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Manager.UserProfileManager.PvpPoint = 90;
		alice.Disconnect();
		Play.Tap(JOIN);
		Play.Wait(0.5f);
		Assert.Equal("Could not join the game. It may have started or ended.", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		LoadBalancingClient bob = FriendRoom("Bob", true);
		Play.Wait(0.1f);
		Play.Tap(JOIN);
		Play.Wait(0.5f);
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal(2, bob.CurrentRoom.PlayerCount);
		Assert.Equal("Bob", Manager.UserProfileManager.EnemyProfile.PlayerName);
	}

	[Fact]
	public void InviteButtonHidesWithoutASessionAndWhenTheLoginFails()
	{
		Play.NewGame();
		EnterLobby(false);
		Assert.Null(GameObject.Find("inviteFriendButton"));
		Play.Restart();
		EnterLobby(true);
		Assert.Equal("Invite", Play.Find<UILabel>("inviteFriendButton/labelText").text);
		FacebookManager.sessionAnswer = () => false;
		Play.Tap("inviteFriendButton");
		Play.Wait(0.5f);
		Assert.Equal("Could not connect to Facebook. Log in again?", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("inviteFriendButton"));
	}

	[Fact]
	public void RoomsFirstPlayerIsTheHostAndTablesArriveKeyedByNumber()
	{
		Play.NewGame();
		EnterLobby(true);
		Assert.True(Manager.PhotonNetworkManager.IsHost());
		LoadBalancingClient other = FriendRoom("Alice", true);
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.False(Manager.PhotonNetworkManager.IsHost());
		List<Hashtable> gotByOther = new List<Hashtable>();
		other.EventReceived += (code, data) => gotByOther.Add(data);
		Manager.PhotonNetworkManager.CustomEventHandler += (code, data) =>
		{
			// Answered as MPGenerator answers: on the received table, with the enum keys it adds.
			if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.UpgradeMP, data)) return;
			data.Add(ParamKeyUpgradeMP.UpgradeSuccess, true);
			data.Add(ParamKeyUpgradeMP.MPData, new MPData());
			Manager.ResponseManager.SendResponseUpgradeMP(data);
		};
		Hashtable request = new Hashtable();
		request.Add(ParamKeyUpgradeMP.IsHostUpgrade, false);
		Manager.RequestManager.SendRequestUpgradeMP(request);
		other.Service();
		Assert.Equal(false, gotByOther[0][(int)ParamKeyUpgradeMP.IsFromOwner]);
		other.OpRaiseEvent((byte)CustomRequest.UpgradeMP, gotByOther[0]);
		Play.Wait(0.1f);
		other.Service();
		Hashtable response = gotByOther[1];
		Assert.True(Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.UpgradeMP, response));
		Assert.False(Manager.RequestManager.CheckCustomRequestCode(CustomRequest.UpgradeMP, response));
		Assert.Equal(true, response[1]);
		Assert.IsType<MPData>(response[2]);
		other.OpLeaveRoom();
		Play.Wait(0.1f);
		Assert.True(Manager.PhotonNetworkManager.IsHost());
	}
}
