/*
 * Join button on a friend row. SetupButton with a room name enables it with the join label and
 * press effects; with null it shows the playing label, turns off the effects, and OnClick then
 * does nothing. A click checks the connection and PVP points, shows a joining popup, subscribes to
 * network events and asks Photon to join the stored room, then hides the friend list and tells the
 * lobby which room is being joined. The network handler hides the popup and unsubscribes once the
 * room holds two players or the join fails.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.LoadBalancing;

public class JoinButton : MonoBehaviour {
	
	[SerializeField] private UISprite		backgoundImage;
	[SerializeField] private UILabel		labelText;
	[SerializeField] private UIButton		button;
	
	private bool						disable;
	private Lobby 						lobby;
	private string						roomName;
	
	private int							popupTicket;
	private bool isVisible;
	public bool Visible
	{
		get
		{
			return isVisible;
		}
		set
		{
			gameObject.active = value;
			backgoundImage.enabled = value;
			labelText.enabled	= value;
			isVisible = value;
		}
	}
	
	public void SetupButton(Lobby lobby, string roomName)
	{
		// lobby is stored only in this branch; the null branch sets disable, so OnClick returns
		// before using lobby.
		if (roomName != null)
		{
		this.lobby = lobby;
		
		disable = false;
		labelText.text = Localization.instance.Get("txt_Join");
		this.roomName = roomName;

		// The join and playing states use different tints on the tween target's sprite.
		button.tweenTarget.GetComponent<UISprite>().color = new Color(0.13333334f, 0.7529412f, 0.25882354f);
		EnableButtonEffect(true);
		
		Visible = true;
		}
		else
		{
		disable = true;
		labelText.text = Localization.instance.Get("txt_Playing");
		button.tweenTarget.GetComponent<UISprite>().color = new Color(1, 0.2f, 0.2f);
		EnableButtonEffect(false);
		
		Visible = true;
		}
	}
	/// <summary>
	/// The scale and offset press effects are optional components; a missing one is skipped.
	/// </summary>
	void EnableButtonEffect(bool enable)
	{
		UIButtonScale scale = GetComponent<UIButtonScale>();
		if (scale != null)
		{
			scale.enabled = enable;
		}
		
		UIButtonOffset offset = GetComponent<UIButtonOffset>();
		if (offset != null)
		{
			offset.enabled = enable;
		}
		
	}
	
	public void OnClick()
	{
		if (disable)
		{
			return;
		}
		
		if (!lobby.CheckValidConnectionState())
		{
			return;
		}
		
		
		if (!Manager.UserProfileManager.EnoughPvpPoint())
		{
			lobby.ShowPvpPointNotEnoughErrorPoup();
			return;
		}
		
		Localization localization = Localization.instance;
	


		
		var infoHash = new Hashtable();
		infoHash.Add("Title", " "); 
		infoHash.Add("Message", localization.Get("txt_JoinFriendsGame"));
		infoHash.Add("ConfirmButtonVisible", "False");
		infoHash.Add("CloseButtonVisible", "True");
		infoHash.Add("CancelButtonVisible", "False");

		popupTicket = Manager.PopupManager.ShowPopup(
			PopupType.Lobby,
			PressJoiningPopup,
			infoHash).showTicket;
		
		// The subscription is made before JoinRoom and is removed on success, on failure or when
		// the popup is closed.
		Manager.PhotonNetworkManager.EventHandler += HandleNetworkEvent;
		
		Manager.PhotonNetworkManager.JoinRoom(this.roomName);
		lobby.FriendList.HideFriendList();
		lobby.JoiningRoomName = roomName;
		lobby.PressJoinButton();
	}
	
	public void HandleNetworkEvent (PhotonNetworkEvent e, object data)
	{

		Debug.Log("****** " + e + " "+Manager.PhotonNetworkManager.State);
		// Every event is logged with the client state; success is judged by state and player
		// count, not by event type.
		if (Manager.PhotonNetworkManager.State == ClientState.Joined  && Manager.PhotonNetworkManager.CurrentRoom .Players.Count==2)
		{
			Manager.PopupManager.HidePopup(popupTicket);
			Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
		}
		else if (e == PhotonNetworkEvent.JoinRoomFailed)
		{
			Manager.PopupManager.HidePopup(popupTicket);
			Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
			lobby.ShowJoinRoomErrorPoup();
		}
	}
	
	
	private void PressJoiningPopup(PopupResponse response)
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
		
		// Closing the popup abandons the join: unsubscribe, leave the room and hide the friend
		// list.
		case PopupResponse.Close:
			{
				Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
				Manager.PhotonNetworkManager.LeaveRoom();
				lobby.FriendList.HideFriendList();
				break;
			}
		}
	}
}
