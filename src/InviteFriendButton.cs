/*
 * Lobby button that posts a Facebook app request when a session is valid, or otherwise shows a
 * popup offering to log in. Login asks for publish_actions and user_games_activity permissions.
 * Start hides the whole object when there is no session at startup, and a failed login also hides
 * it, while a successful one switches the label to the invite text. The login events are
 * subscribed in OnEnable and removed in OnDisable, so the handlers run only while the component is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class InviteFriendButton : MonoBehaviour
{
	[SerializeField]
	Lobby			lobby;
	[SerializeField]
	private UILabel labelText;
	
	private bool isLoginedFacebook = false;	
	private bool isVisible = false;
 
	private enum ButtonType
	{
		Login,
		Invite
	}

	/// <summary>
	/// Visible toggles only this component's enabled flag, not the GameObject.
	/// </summary>
	public bool Visible
	{
		get
		{
			return isVisible;
		}
		set
		{
 				if (this != null)
				{	
					this.enabled = value;
				}

			
			isVisible = value;
		}
	}

	public void Start () 
	{
		if (Manager.FacebookWrapper.IsSessionValid())
		{
			isLoginedFacebook = true;
			
			// Sets the label and the login flag together.
			SwitchButton (ButtonType.Invite);
		}
		else
		{
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void OnEnable()
	{

			FacebookManager.loginSucceededEvent += FacebookLoginSuccess;
			FacebookManager.loginFailedEvent += FacebookLoginFailed;		
	}
	
	public void OnDisable ()
	{
		FacebookManager.loginSucceededEvent -= FacebookLoginSuccess;
		FacebookManager.loginFailedEvent -= FacebookLoginFailed;
	}
		
	private void FacebookLogin()
	{
		string[] loginPermission = new string[]{ "publish_actions", "user_games_activity" };
		Manager.FacebookWrapper.LoginWithRequestedPermissions(loginPermission);
	}
	
	private void SwitchButton(ButtonType toButtonType)
	{
		Localization localization=  Localization.instance;
		switch(toButtonType)
		{
			case ButtonType.Login:
			{
				isLoginedFacebook = false;
				labelText.text = localization.Get("txt_LoginFacebook");
				break;
			}
			case ButtonType.Invite:
			{
				isLoginedFacebook = true;
				labelText.text = localization.Get("txt_InviteFriend");
				break;
			}
		}
	}

	public void OnClick()
	{
		Debug.Log(this.name + " clicked");
	
		Localization localization=  Localization.instance;
		
		// Clicks are ignored while the lobby is hidden.
		if (!lobby.showLobby)
		{
			return;
		}
		
		// The session is checked fresh on each click rather than read from isLoginedFacebook.
		if(Manager.FacebookWrapper.IsSessionValid())
		{
			Manager.FacebookWrapper.PostAppRequest();
		}
		else
		{
			Hashtable messageHash = new Hashtable();
			messageHash.Add("Title", localization.Get("txt_Facebook"));
			messageHash.Add("Message", localization.Get("txt_FBConnectFail"));
			messageHash.Add("ConfirmButtonLabel", localization.Get("txt_Login"));
			messageHash.Add("PopupIcon", "icon_caution");
			Manager.PopupManager.ShowPopup(PopupType.Message, PressFacebookLoginPopup, messageHash);
		}
	}
	
	/// <summary>
	/// Only Confirm acts, by starting the Facebook login; the result arrives through the login
	/// events.
	/// </summary>
	private void PressFacebookLoginPopup(PopupResponse response)
	{
		switch (response)
		{
		case PopupResponse.Confirm:
			{
				FacebookLogin();
				break;
			}
		
		case PopupResponse.Cancel:
			{
				break;
			}
		
		case PopupResponse.Close:
			{
				break;
			}
		}
	}
	
	private void FacebookLoginSuccess()
	{
		Debug.Log(this.name + " Successfully logged in to Facebook");
		
		SwitchButton(ButtonType.Invite);
	}
		
	private void FacebookLoginFailed(string error)
	{
        Debug.Log(this.name + " Facebook login failed: " + error);
		gameObject.SetActiveRecursively(false);
		
	}
	
}
