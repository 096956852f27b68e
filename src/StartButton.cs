using UnityEngine;

/// <summary>
/// The lobby's button that starts the battle, shown once an opponent is found or the wait for one ran out.
/// </summary>
public class StartButton : MonoBehaviour
{
	private Lobby lobby;

	public bool Visible
	{
		set { gameObject.active = value; }
	}

	public void SetupButton(Lobby lobby)
	{
		this.lobby = lobby;
	}

	public void OnClick()
	{
		lobby.PressStartButton();
	}
}
