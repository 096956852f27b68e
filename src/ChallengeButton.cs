/*
 * Drives the lobby button that starts matchmaking. A click first checks the lobby connection
 * state, a Facebook session and PVP points, and shows a warning popup if any check fails. When all
 * pass, it shows a waiting popup with a countdown, subscribes to Photon network events and asks
 * the lobby to start the challenge. The network handler hides the popup once the joined room holds
 * two players or the lobby is hidden. Closing the popup, or pressing Escape, unsubscribes and
 * leaves any room; the countdown running out starts a fake PVP match against a generated profile.
 * popupTicket holds the active popup id, and 0 means no popup.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.LoadBalancing;
using System;

public class ChallengeButton : MonoBehaviour {
	
	[SerializeField]
	private UISprite backgoundImage;
	[SerializeField]
	private UILabel labelText;
	
	private bool isVisible = true;
	private Lobby lobby;
	
	private int popupTicket;
	/// <summary>
	/// True while the shown popup is a warning rather than the waiting popup, so Escape on a
	/// warning only hides it and skips the leave-room path.
	/// </summary>
	private bool isWarning;

	public bool Visible
	{
		get
		{
			return isVisible;
		}
		set
		{
			// The setter toggles the whole GameObject and also the sprite and label themselves,
			// then records the value.
			if (this.gameObject != null)
			{
				gameObject.active = value;
			}
			
			backgoundImage.enabled = value;
			labelText.enabled	= value;

			isVisible = value;
		}
	}
	
	public void SetupButton(Lobby lobby)
	{
		this.lobby = lobby;
	}
	
	private void Update()
	{
		// The ticket is hidden and cleared first; for the waiting popup the same Close path as the
		// popup's own close button then runs.
		if (popupTicket != 0 && Input.GetKeyUp(KeyCode.Escape))
		{
			Manager.PopupManager.HidePopup(popupTicket);
			popupTicket = 0;

			if (!isWarning)
			{
				PressChallengePopup(PopupResponse.Close);
			}
		}
	}
	
	public void OnClick()
	{
		if (!lobby.CheckValidConnectionState())
		{
			return;
		}

		if (Manager.FacebookWrapper.IsSessionValid() == false)
		{
			var localization = Localization.instance;
			var infoHash = new Hashtable();
			infoHash.Add("PopupIcon", "icon_caution");
			infoHash.Add("Title", " ");
			infoHash.Add("Message", localization.Get("txt_RemindFBLogin"));
			infoHash.Add("ConfirmButtonLabel", localization.Get("txt_Back"));
			infoHash.Add("CloseButtonVisible", "false");
			isWarning = true;			
			popupTicket = Manager.PopupManager.ShowPopup(PopupType.Lobby, null, infoHash).showTicket;
		}
		else if (!Manager.UserProfileManager.EnoughPvpPoint())
		{
			isWarning = true;
			lobby.ShowPvpPointNotEnoughErrorPoup();
		}
		else
		{
			Localization localization = Localization.instance;
			Hashtable infoHash = new Hashtable();
			infoHash.Add("Title", " ");
			infoHash.Add("PopupIcon", "icon_loading");
			infoHash.Add("Message", localization.Get("txt_WaitOpponent"));
			infoHash.Add("ConfirmButtonVisible", "False");
			infoHash.Add("CloseButtonVisible", "True");
			infoHash.Add("CancelButtonVisible", "False");
			
			//set the count down second here
			int start = UnityEngine.Random.Range(30, 59);
  			infoHash.Add("CountDownSecond", start.ToString(""));
			
			popupTicket = Manager.PopupManager.ShowPopup(
				PopupType.Lobby,
				PressChallengePopup,
				infoHash).showTicket;

			// Each successful click adds one subscription; it is removed in HandleNetworkEvent, on
			// Close, or on Timesup.
			Manager.PhotonNetworkManager.EventHandler += HandleNetworkEvent;
			isWarning = false;				
			lobby.PressChallengeButton();
		}
	}

	public void HandleNetworkEvent (PhotonNetworkEvent e, object data)
    {
	// The event type is ignored: every event re-checks state, so a full two-player room or a
	// hidden lobby ends the wait.
	if ((Manager.PhotonNetworkManager.State == ClientState.Joined && Manager.PhotonNetworkManager.CurrentRoom .Players.Count == 2)|| !lobby.showLobby)
		{
			Manager.PopupManager.HidePopup(popupTicket);
			popupTicket = 0;

			Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
		}
    } 
	
	private void PressChallengePopup(PopupResponse response)
	{
		switch (response)
		{
		case PopupResponse.Confirm:
			{
				break;
			}

		case PopupResponse.Cancel:
			{
				break;
			}

		case PopupResponse.Close:
			{
				// Leaving is only attempted when a room exists; PendingCreateRoom is cleared so
				// the lobby stops treating a room as being created.
				Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
				if (Manager.PhotonNetworkManager.CurrentRoom != null)
				{
					Manager.PhotonNetworkManager.LeaveRoom();
				}
				
				lobby.PendingCreateRoom = false;
				popupTicket = 0;
				break;
			}

		case PopupResponse.Timesup:
			{
				// On Timesup the popup is hidden here directly, then a generated enemy profile and
				// FakePVP mode are set before the lobby is hidden and the start button shown.
				Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
				
				lobby.PendingCreateRoom = false;
				
				Manager.PopupManager.HidePopup(popupTicket);
				popupTicket = 0;
				Manager.UserProfileManager.EnemyProfile = new PVPProfile(true, true);
				Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.FakePVP;
				lobby.ShowLobby(false);
			lobby.StartButton.Visible = true;
				break;
			}
		}
	}
}
