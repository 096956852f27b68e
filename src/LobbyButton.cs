/*
 * Holds a glow sprite field; its Start, OnClick and OnPress handlers do nothing.
 */
using UnityEngine;

public class LobbyButton : MonoBehaviour {

	public UISprite glow;
	
	
	public void Start()
	{
		
	}
	
    public void OnClick()
    {
    }
	
	public void OnPress(bool isPressed)
	{
	}
}
