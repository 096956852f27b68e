/*
 * Tests PVP play by driving the game through the Play helpers. Extra LoadBalancingClient instances
 * act as other phones on the same server. Every table those phones receive is appended to one
 * shared received list in arrival order, and the tests index into it after calling Service on a
 * phone. BattleAsHost and NextBattleAsHost put the player in a battle where the player hosts.
 * BattleAsGuest puts the player in a friend's room, where the friend hosts. The phones then send
 * requests or answers with Send, stamped the way the game stamps its own. The covered areas are
 * the energy timer, challenges and their checks, the friend list, the request and answer exchange
 * between host and guest, and the rematch question. A second battle in the same run must not
 * answer or act twice. Dispose disconnects every phone and clears the Facebook settings between
 * tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon.LoadBalancing;
using UnityEngine;
using Xunit;

public class PvpTests : IDisposable
{
	/// <summary>The join button of the friend list's first row.</summary>
	private const string JOIN = "Lobby/friendList/friendListItemObject/button";

	/// <summary>
	/// Every phone made by OtherDevice, kept so Dispose can disconnect it.
	/// </summary>
	private readonly List<LoadBalancingClient> devices = new List<LoadBalancingClient>();
	/// <summary>
	/// Tables from all phones share this list, so an index counts every table received so far,
	/// whichever phone got it.
	/// </summary>
	private readonly List<Hashtable> received = new List<Hashtable>();

	/// <summary>
	/// xUnit calls this after each test. It disconnects the phones so no room survives into the
	/// next test, and it resets the Facebook user and friends settings.
	/// </summary>
	public void Dispose()
	{
		foreach (LoadBalancingClient device in devices) device.Disconnect();
		SignIn(null);
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
	}

	/// <summary>Another phone on the same server, in the lobby; what its game receives is kept in received.</summary>
	private LoadBalancingClient OtherDevice()
	{
		LoadBalancingClient device = new LoadBalancingClient();
		device.Connect();
		// The event code is ignored here; tests recognize a table by the code Send or the game
		// stamps into it.
		device.EventReceived += (code, data) => received.Add(data);
		devices.Add(device);
		return device;
	}

	/// <summary>A side of a room as the other phone's lobby writes it.</summary>
	private static Hashtable Side(string side, string name, bool allowJoin)
	{
		// Side("Host", "Alice", true), for example, gives HostPlayer=Alice, HostPlayerID="",
		// HostPlayerHero=Hero2, HostPlayerArmy={"G01"} and AllowJoin=true.
		return Table(side + "Player", name, side + "PlayerID", "", side + "PlayerHero", "Hero2", side + "PlayerArmy", new[] { "G01" }, "AllowJoin", allowJoin);
	}

	/// <summary>A friend's phone waiting in its own room, or playing in one that takes no one.</summary>
	private LoadBalancingClient FriendRoom(string name, bool allowJoin)
	{
		LoadBalancingClient device = OtherDevice();
		device.OpCreateRoom(2, Side("Host", name, allowJoin));
		return device;
	}

	private static Hashtable Table(params object[] keysAndValues)
	{
		Hashtable table = new Hashtable();
		// Arguments must come as key, value pairs; with an odd count the read at i + 1 runs past
		// the end and throws.
		for (int i = 0; i < keysAndValues.Length; i += 2) table[keysAndValues[i]] = keysAndValues[i + 1];
		return table;
	}

	/// <summary>The other phone's game sends a request or an answer, its table stamped with the code as the game's is.</summary>
	private static void Send(LoadBalancingClient device, int code, Hashtable data)
	{
		// The code goes both into the table and into the event code, so the game's Check...Code
		// methods see the same stamp as on its own tables.
		data[(int)ParamKeyBasic.Code] = code;
		device.OpRaiseEvent((byte)code, data);
	}

	/// <summary>The player's PVP battle against another phone's player, who joined the room of the player's challenge:
	/// the player is the host.</summary>
	private LoadBalancingClient BattleAsHost()
	{
		Play.NewGame();
		return NextBattleAsHost();
	}

	private LoadBalancingClient NextBattleAsHost()
	{
		// Slot 0 gets G01, since a new profile has every slot locked and a battle needs a unit to
		// summon.
		Manager.UserProfileManager.GetSelectedProfile().SelectedSummonArmy[0] = "G01";
		EnterLobby(true);
		Play.Tap("challengeButton");
		// The wait lets the game create its room, so CurrentRoom.Name is set before the guest
		// joins it.
		Play.Wait(0.5f);
		LoadBalancingClient guest = OtherDevice();
		guest.OpJoinRoom(Manager.PhotonNetworkManager.CurrentRoom.Name);
		// The guest writes its side with AllowJoin false, as the game itself does when it joins a
		// room; ChallengeMeetsAPlayerWaitingInARoom checks this.
		guest.OpSetCustomPropertiesOfRoom(Side("Client", "Alice", false));
		Play.Wait(0.5f);
		Play.Tap("startButton");
		Play.Reach("PlayGame");
		return guest;
	}

	/// <summary>The player's PVP battle against the player waiting in a friend's room, who is the host.</summary>
	private LoadBalancingClient BattleAsGuest(string hostName)
	{
		Manager.UserProfileManager.GetSelectedProfile().SelectedSummonArmy[0] = "G01";
		// The friend's room exists before the lobby opens, so the challenge finds it and joins it
		// instead of waiting in a new room.
		LoadBalancingClient host = FriendRoom(hostName, true);
		EnterLobby(true);
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Play.Tap("startButton");
		Play.Reach("PlayGame");
		return host;
	}

	/// <summary>The host answers the guest's MP upgrade request with its upgrade to the second level.</summary>
	private static void AnswerUpgrade(LoadBalancingClient host, Hashtable upgrade)
	{
		MPData level2 = new MPData();
		// Level 1 here shows as "Lv 2" on the player's MP button, as
		// GuestAsksTheHostAndFollowsItsAnswers checks.
		level2.CurrentMPLevel = 1;
		level2.Capacity = 100;
		// The request table is reused with numeric keys 1 and 2 added, where responses carry the
		// success flag and the MPData. The asserts on response[1] and response[2] in
		// RoomsFirstPlayerIsTheHostAndTablesArriveKeyedByNumber read the same keys.
		upgrade[1] = true;
		upgrade[2] = level2;
		Send(host, (int)CustomResponse.UpgradeMP, upgrade);
	}

	/// <summary>The guest asks for an MP upgrade once its MP, which the host keeps, is 50.</summary>
	private static void RequestUpgradeWithEnoughMP(LoadBalancingClient guest)
	{
		// MpData is read, changed and assigned back, so the change reaches the profile whether the
		// getter returns a copy or not.
		MPData enemyMP = Manager.UserProfileManager.EnemyProfile.MpData;
		enemyMP.CurrentMP = 50f;
		Manager.UserProfileManager.EnemyProfile.MpData = enemyMP;
		// This wait lets the host's game take in the new MP before the request arrives.
		Play.Wait(0.1f);
		Send(guest, (int)CustomRequest.UpgradeMP, Table(ParamKeyUpgradeMP.IsHostUpgrade, false));
		Play.Wait(0.1f);
		// Service dispatches the host's answer into received.
		guest.Service();
	}

	/// <summary>The other phone leaves the battle: the player wins, confirms the result and the news, and is back in the lobby.</summary>
	private static void LeaveWhenTheOpponentLeaves(LoadBalancingClient other)
	{
		// The opponent leaving ends the battle as a win for the player; the two taps dismiss the
		// result and the message that follows.
		other.Disconnect();
		Play.Wait(1f);
		Play.Tap("okButton");
		Play.Wait(0.5f);
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Reach("Lobby");
	}

	private static Hero EnemyHero
	{
		get { return Play.Find<UnitManager>("GameCore").SummonedEnemyHero; }
	}

	private static void WinAndConfirmTheResult()
	{
		// Dropping the enemy portal to 0 HP wins the battle; the wait lets the result popup appear
		// before okButton is tapped.
		Play.Find<UnitManager>("GameCore").EnemyPortal.Hp = 0f;
		Play.Wait(1f);
		Play.Tap("okButton");
		Play.Wait(0.5f);
	}

	/// <summary>The phone's Facebook account, as its setting gives it: the signed-in user, or none.</summary>
	private static void SignIn(string user)
	{
		Environment.SetEnvironmentVariable("FACEBOOK_USER", user);
	}

	private static Lobby EnterLobby(bool facebookSession)
	{
		// The game reads FACEBOOK_USER as its session, so "Dana" means signed in and null means no
		// session.
		SignIn(facebookSession ? "Dana" : null);
		// The lobby is reached from the Map scene through its LobbyButton.
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Map);
		Play.Reach("Map");
		Play.Tap("LobbyButton");
		Play.Reach("Lobby");
		return Play.Find<Lobby>("Lobby");
	}

	private static string Message()
	{
		return Play.Find<UILabel>("message").text;
	}

	[Fact]
	public void EnergyBarShowsTheWaitForTheNextPoint()
	{
		Play.NewGame();
		EnterLobby(false);
		// A full bar shows a blank timer and a fill of 1.
		Assert.Equal(" ", Play.Find<UILabel>("timeText").text);
		Assert.Equal(1f, Play.Find<UIFilledSprite>("energySprite").fillAmount);
		Manager.UserProfileManager.PvpPoint = 60;
		Play.Wait(0.1f);
		// At 60 of at most 90 points, the bar fills to 60/90 and the timer shows the 30 seconds to
		// the next point.
		Assert.Equal("0:30", Play.Find<UILabel>("timeText").text);
		Assert.Equal(60 / 90f, Play.Find<UIFilledSprite>("energySprite").fillAmount);
	}

	[Fact]
	public void EnergyComesBackAPointAnIntervalUpToTheMostAlsoWhileClosed()
	{
		Play.NewGame();
		Manager.UserProfileManager.PvpPoint = 30;
		Play.Wait(0.1f);
		// The stored time is in ticks and lies 65 seconds back. With a point every 30 seconds that
		// gives 2 points, 30 → 32, and 30 - 5 = 25 seconds left.
		EncryptedPlayerPrefs.SetString(UserProfileManager.KEY_LASTPVPTIME, DateTime.UtcNow.AddSeconds(-65).Ticks.ToString());
		Play.Restart();
		Assert.Equal(32, Manager.UserProfileManager.PvpPoint);
		Assert.Equal(25, Manager.NetworkEventManager.GetNextPvpRemainTime());
		// An hour back would give 120 points, but the total stops at the maximum of 90.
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
		// With no room to join, the game opens its own room and waits there alone with a numeric
		// countdown.
		Assert.Equal("Waiting for an opponent...", Message());
		Assert.Equal(1, Manager.PhotonNetworkManager.CurrentRoom.PlayerCount);
		Assert.Matches("^[0-9]+$", Play.Find<UILabel>("countDownMessage").text);
		// Once the wait runs out, the popup closes and the game sets up a FakePVP battle against
		// the CPU in place of the challenge button.
		Play.Wait(60f);
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal(GamePlayMode.FakePVP, Manager.UserProfileManager.GetSelectedProfile().GameMode);
		Assert.Equal("CPU", Manager.UserProfileManager.EnemyProfile.PlayerName);
		Assert.Null(GameObject.Find("challengeButton"));
		Play.Tap("startButton");
		Play.Reach("PlayGame");
		// Starting the battle takes energy from the full 90 down to 60. The room opened for the
		// wait has been left, so no rooms remain.
		Assert.Equal(60, Manager.UserProfileManager.PvpPoint);
		Assert.Empty(Manager.PhotonNetworkManager.Rooms);
	}

	[Fact]
	public void ChallengeChecksTheSessionThenTheEnergyAndNothingOutsideTheLobby()
	{
		Play.NewGame();
		Manager.UserProfileManager.PvpPoint = 10;
		EnterLobby(false);
		// The session is checked first: with only 10 energy, the message is still about Facebook.
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.Equal("Log in to Facebook to challenge other players.", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		SignIn("Dana");
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.Equal("Not enough energy for a battle. Energy comes back over time.", Message());
		// A failed energy check opens no room.
		Assert.Null(Manager.PhotonNetworkManager.CurrentRoom);
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Manager.UserProfileManager.PvpPoint = 90;
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		// The wait popup from the challenge is still showing. Signing out and tapping again is
		// ignored, so exactly one LobbyPopup stays and it keeps waiting.
		SignIn(null);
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
		Assert.Equal("Dana", friend.CurrentRoom.CustomProperties["ClientPlayer"]);
		// Joining closes the friend's room by writing the client side and AllowJoin false into it.
		Assert.Equal(false, friend.CurrentRoom.CustomProperties["AllowJoin"]);
		Assert.Equal(GamePlayMode.PVP, Manager.UserProfileManager.GetSelectedProfile().GameMode);
		// The enemy profile is built from the host side of the room, which Side wrote.
		Assert.Equal("Alice", Manager.UserProfileManager.EnemyProfile.PlayerName);
		Assert.Equal(new List<string> { "G01" }, Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy);
		Assert.NotNull(GameObject.Find("startButton"));
	}

	[Fact]
	public void FriendListShowsFriendsInRoomsAndAClosedRoomAsPlaying()
	{
		Play.NewGame();
		FriendRoom("Alice", true);
		// The space after the comma does not stop Bob from matching, since his row appears below.
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "Alice, Bob");
		Lobby lobby = EnterLobby(true);
		// At first only Alice has a room, so she is the only row.
		Assert.Equal("Alice", lobby.FriendList.GetComponentInChildren<UILabel>().text);
		FriendRoom("Bob", false);
		FriendRoom("Carol", true);
		Play.Wait(0.1f);
		// Each row gives its name label and then its button label. A room that refuses joins shows
		// "Playing". Carol is not a friend and gets no row.
		Assert.Equal(new[] { "Alice", "Join", "Bob", "Playing" }, Array.ConvertAll(lobby.FriendList.GetComponentsInChildren<UILabel>(), label => label.text));
	}

	[Fact]
	public void JoiningAFriendsRoomNeedsEnergyShowsAFailureAndClosesWhenBothAreIn()
	{
		Play.NewGame();
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "Alice,Bob");
		EnterLobby(true);
		LoadBalancingClient alice = FriendRoom("Alice", true);
		Play.Wait(0.1f);
		Manager.UserProfileManager.PvpPoint = 10;
		// JOIN is the first row, which here is Alice's.
		Play.Tap(JOIN);
		Play.Wait(0.5f);
		Assert.Equal("Not enough energy for a battle. Energy comes back over time.", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Manager.UserProfileManager.PvpPoint = 90;
		// Alice's room goes away with her, so the next join fails with the message below.
		alice.Disconnect();
		Play.Tap(JOIN);
		Play.Wait(0.5f);
		Assert.Equal("Could not join the game. It may have started or ended.", Message());
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		LoadBalancingClient bob = FriendRoom("Bob", true);
		Play.Wait(0.1f);
		// Bob now has the first row, and with enough energy the join succeeds without any popup.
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
		SignIn(null);
		// The session is gone when the invite is tapped, so the Facebook login fails. After the
		// message is confirmed, the button is hidden.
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
		// Alone in the lobby the game counts as host; it stops being host once it joins Alice's
		// room.
		Assert.True(Manager.PhotonNetworkManager.IsHost());
		LoadBalancingClient other = FriendRoom("Alice", true);
		Play.Tap("challengeButton");
		Play.Wait(0.5f);
		Assert.False(Manager.PhotonNetworkManager.IsHost());
		// This local handler answers the request the way MPGenerator does, so the test can watch
		// the answer come back to the other phone.
		Manager.PhotonNetworkManager.CustomEventHandler += (code, data) =>
		{
			// Answered as MPGenerator answers: on the received table, with the numbered keys it adds.
			if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.UpgradeMP, data)) return;
			data.Add((int)ParamKeyUpgradeMP.UpgradeSuccess, true);
			data.Add((int)ParamKeyUpgradeMP.MPData, new MPData());
			Manager.ResponseManager.SendResponseUpgradeMP(data);
		};
		Manager.RequestManager.SendRequestUpgradeMP(Table(ParamKeyUpgradeMP.IsHostUpgrade, false));
		other.Service();
		// A request sent by the game from the guest side is marked as not coming from the room's
		// owner.
		Assert.Equal(false, received[0][(int)ParamKeyUpgradeMP.IsFromOwner]);
		// The other phone sends the request back to the game. The game's handler answers it, and
		// the answer arrives as received[1].
		other.OpRaiseEvent((byte)CustomRequest.UpgradeMP, received[0]);
		Play.Wait(0.1f);
		other.Service();
		Hashtable response = received[1];
		// The answer carries the response code, not the request code, so the two checks tell
		// requests and answers apart.
		Assert.True(Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.UpgradeMP, response));
		Assert.False(Manager.RequestManager.CheckCustomRequestCode(CustomRequest.UpgradeMP, response));
		Assert.Equal(true, response[1]);
		Assert.IsType<MPData>(response[2]);
		// When the first player leaves, the game is left alone in the room and becomes host.
		other.OpLeaveRoom();
		Play.Wait(0.1f);
		Assert.True(Manager.PhotonNetworkManager.IsHost());
	}

	[Fact]
	public void FakePvpBattleAgainstTheGeneratedOpponentEndsWithThePvpAward()
	{
		Play.NewGame();
		EnterLobby(true);
		Play.Tap("challengeButton");
		// A 60-second wait times the challenge out into a battle against the generated opponent.
		Play.Wait(60f);
		Play.Tap("startButton");
		Play.Reach("PlayGame");
		Play.Wait(1f);
		Assert.NotNull(GameObject.Find("Enemy_G01_01"));
		// No Pause button appears in this PVP battle.
		Assert.Null(GameObject.Find("Pause"));
		Play.Find<UnitManager>("GameCore").EnemyPortal.Hp = 0f;
		Play.Wait(1f);
		// The win pays 100 plus the level's PvpAwardPoint. The new profile starts with no coins,
		// so Coins equals that sum.
		int award = 100 + Play.Find<LevelManager>("GameCore").PvpAwardPoint;
		Assert.Equal(award.ToString(), Play.Find<UILabel>("ResultPopup/UILabel1").text);
		Play.Tap("okButton");
		Play.Reach("Lobby");
		Assert.Equal(award, Manager.UserProfileManager.GetSelectedProfile().Coins);
		Assert.Equal(1, Manager.UserProfileManager.PVPRecordWin);
	}

	[Fact]
	public void PvpResultSavedBeforeTheRecordIsReadAddsToTheStoredRecord()
	{
		Play.NewGame();
		// Three wins are stored directly under the record's key and loaded back by the restart.
		Manager.UserProfileManager.AddKeyPairConfig(UserProfileManager.KEY_PVP_WIN, "3");
		Play.Restart();
		// Saving a win before anything reads the record still starts from the stored 3, giving 4
		// rather than 1.
		Manager.UserProfileManager.SavePVPRecord(PlayerWinLose.Win);
		Assert.Equal(4, Manager.UserProfileManager.PVPRecordWin);
	}

	[Fact]
	public void GuestsRequestsReachTheHostWhichDecidesAndAnswers()
	{
		LoadBalancingClient guest = BattleAsHost();
		Hashtable summon = Table(ParamKeySummonEvent.AllowSummon, true, ParamKeySummonEvent.SummonIndex, 0, ParamKeySummonEvent.CoolDownTimerIndex, 0,
			ParamKeySummonEvent.UnitOwner, UnitOwner.Player, ParamKeySummonEvent.SummonPosition, Vector3.zero);
		// The first send uses a clone, so the stamp Send writes does not touch summon, which is
		// sent again below.
		Send(guest, (int)CustomRequest.Summon, (Hashtable)summon.Clone());
		Play.Wait(0.1f);
		guest.Service();
		Assert.NotNull(GameObject.Find("Enemy_G01_01"));
		// The host allows the summon. Its answer names the owner as Player, as an int, since that
		// is how values arrive.
		Assert.True(Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.SummonUnit, received[0]));
		Assert.Equal(true, received[0][(int)ParamKeySummonEvent.AllowSummon]);
		Assert.Equal((int)UnitOwner.Player, received[0][(int)ParamKeySummonEvent.UnitOwner]);

		MPData enemyMP = Manager.UserProfileManager.EnemyProfile.MpData;
		// With the guest's MP at 0, the host refuses the same summon and no second unit appears.
		enemyMP.CurrentMP = 0f;
		Manager.UserProfileManager.EnemyProfile.MpData = enemyMP;
		Send(guest, (int)CustomRequest.Summon, summon);
		Play.Wait(0.1f);
		guest.Service();
		Assert.Equal(false, received[1][(int)ParamKeySummonEvent.AllowSummon]);
		Assert.Null(GameObject.Find("Enemy_G01_02"));

		RequestUpgradeWithEnoughMP(guest);
		Assert.Equal(true, received[2][1]);
		Assert.Equal(1, ((MPData)received[2][2]).CurrentMPLevel);
		Assert.Equal(1, Manager.UserProfileManager.EnemyProfile.MpData.CurrentMPLevel);

		// The move request gets no answer: the next answer after the upgrade's is the special
		// attack's, at index 3.
		float x = EnemyHero.transform.position.x;
		Send(guest, (int)CustomRequest.HeroMove, Table(ParamKeyHeroMove.Direction, Character.Direction.Left, ParamKeyHeroMove.Position, Vector3.zero));
		Play.Wait(0.5f);
		Assert.True(EnemyHero.transform.position.x < x);
		Send(guest, (int)CustomRequest.SpecialAttack, Table(ParamKeyBasic.Sender, EventSender.Client, ParamKeySPAttack.SPIndex, 0, ParamKeySPAttack.Position, Vector3.zero));
		Play.Wait(0.1f);
		guest.Service();
		Assert.Equal("Special Attack", EnemyHero.Fsm.ActiveStateName);
		Assert.True(Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.SpecialAttack, received[3]));
	}

	[Fact]
	public void UpgradeRequestsInALaterBattleAreAnsweredOnce()
	{
		// In the second battle, handlers left from the first must not answer too. Assert.Single
		// fails if two upgrade answers arrive.
		LeaveWhenTheOpponentLeaves(BattleAsHost());
		RequestUpgradeWithEnoughMP(NextBattleAsHost());
		Hashtable response = Assert.Single(received, data => Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.UpgradeMP, data));
		Assert.Equal(true, response[1]);
		// The answer shows 30 MP left of the 50 set before the request.
		Assert.Equal(30f, ((MPData)response[2]).CurrentMP);
	}

	[Fact]
	public void GuestAsksTheHostAndFollowsItsAnswers()
	{
		Play.NewGame();
		LoadBalancingClient host = BattleAsGuest("Alice");

		Play.Tap("Summon1");
		// The guest's own tap spawns nothing; the unit appears only after the host's answer.
		Assert.Null(GameObject.Find("Player_G01_01"));
		host.Service();
		Assert.True(Manager.RequestManager.CheckCustomRequestCode(CustomRequest.Summon, received[0]));
		// The host answers by sending the request table back with the response code.
		Send(host, (int)CustomResponse.SummonUnit, received[0]);
		Play.Wait(0.1f);
		Assert.NotNull(GameObject.Find("Player_G01_01"));

		MPGenerator.PlayerMP = 50f;
		Play.Tap("MPButton");
		// The label stays at Lv 1 until the host's answer arrives.
		Assert.Equal("Lv 1", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		host.Service();
		Hashtable upgrade = received[1];
		Assert.Equal(false, upgrade[(int)ParamKeyUpgradeMP.IsHostUpgrade]);
		AnswerUpgrade(host, upgrade);
		Play.Wait(0.1f);
		Assert.Equal("Lv 2", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);

		// Holding Left for 0.2 seconds sends a move request whose direction is Right.
		Player.Hold("Left", 0.2f);
		host.Service();
		Assert.Contains(received, data => Manager.RequestManager.CheckCustomRequestCode(CustomRequest.HeroMove, data)
			&& Equals(data[(int)ParamKeyHeroMove.Direction], (int)Character.Direction.Right));
	}

	[Fact]
	public void GuestsUpgradeInALaterBattleFollowsTheHostsAnswer()
	{
		Play.NewGame();
		LeaveWhenTheOpponentLeaves(BattleAsGuest("Alice"));
		LoadBalancingClient host = BattleAsGuest("Bob");
		MPGenerator.PlayerMP = 50f;
		Play.Tap("MPButton");
		host.Service();
		AnswerUpgrade(host, received[received.Count - 1]);
		// Console.Error is captured only while the answer is handled, with Debug.quiet off, so the
		// log holds just that handling.
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		Debug.quiet = false;
		Play.Wait(0.1f);
		Debug.quiet = true;
		Console.SetError(error);
		Assert.Equal("Lv 2", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		// The level-up sound is logged once; a handler left from the first battle would log it a
		// second time.
		Assert.Single(Regex.Matches(log.ToString(), "sound. CastleLvUp"));
	}

	[Fact]
	public void RematchQuestionFollowsAPvpBattleAndTheOpponentsQuestionArrives()
	{
		LoadBalancingClient guest = BattleAsHost();
		WinAndConfirmTheResult();
		// After a PVP win, the game asks about a rematch.
		Assert.Equal("Play again with this opponent?", Message());
		Send(guest, (int)CustomRequest.Retry, Table(ParamKeyRetry.Retry, true));
		Play.Wait(0.1f);
		// The opponent's Retry request replaces the question with the opponent's wish to play
		// again.
		Assert.Equal("Your opponent wants to play again. Play again?", Message());
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Reach("Lobby");
		// Accepting keeps the pair together: the lobby shows the start button for the next battle.
		Assert.NotNull(GameObject.Find("startButton"));
	}

	[Fact]
	public void RematchQuestionAfterAnEarlierBattleIsAskedOnceAndAnswered()
	{
		LeaveWhenTheOpponentLeaves(BattleAsHost());
		LoadBalancingClient guest = NextBattleAsHost();
		WinAndConfirmTheResult();
		Send(guest, (int)CustomRequest.Retry, Table(ParamKeyRetry.Retry, true));
		Play.Wait(0.1f);
		// The rematch question after a second battle shows in a single MessagePopup.
		Assert.Single(Engine.SceneRoots(), root => root.name == "MessagePopup");
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Reach("Lobby");
	}

	[Fact]
	public void RematchYesWithTooLittleEnergyWarnsAndAnswersNo()
	{
		LoadBalancingClient guest = BattleAsHost();
		Manager.UserProfileManager.PvpPoint = 10;
		WinAndConfirmTheResult();
		// Saying yes with only 10 energy brings a warning and sends Retry false to the opponent.
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Wait(0.5f);
		Assert.Equal("Knight does not have enough energy for another battle.", Message());
		guest.Service();
		Assert.Contains(received, data => Manager.RequestManager.CheckCustomRequestCode(CustomRequest.Retry, data) && Equals(data[(int)ParamKeyRetry.Retry], false));
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Reach("Lobby");
		// After the refusal, the game leaves the room.
		Assert.Null(Manager.PhotonNetworkManager.CurrentRoom);
	}

	[Fact]
	public void ASummonAnswerInTheBattleAfterARematchBringsOneUnit()
	{
		Play.NewGame();
		LoadBalancingClient host = BattleAsGuest("Alice");
		WinAndConfirmTheResult();
		Send(host, (int)CustomRequest.Retry, Table(ParamKeyRetry.Retry, true));
		Play.Wait(0.1f);
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Reach("Lobby");
		Play.Tap("startButton");
		Play.Reach("PlayGame");
		Play.Tap("Summon1");
		host.Service();
		// The answer is built from the summon request itself, found by its code.
		Send(host, (int)CustomResponse.SummonUnit, received.Find(data => Manager.RequestManager.CheckCustomRequestCode(CustomRequest.Summon, data)));
		Play.Wait(0.1f);
		// One answer brings one unit even after a rematch.
		Assert.Single(Engine.SceneRoots(), root => root.name.StartsWith("Player_G01"));
	}
}
