using UnityEngine;

/// <summary>
/// Turns NGUI's tap messages on its button into C# events: ClickHandler on the click, ReleaseHandler when the
/// press ends.
/// </summary>
public class UIButtonEventDispatcher : MonoBehaviour
{
	public delegate void ButtonEventHandler(GameObject sender);

	public event ButtonEventHandler ClickHandler;
	public event ButtonEventHandler ReleaseHandler;

	void OnClick()
	{
		if (ClickHandler != null)
		{
			ClickHandler(gameObject);
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isPressed && ReleaseHandler != null)
		{
			ReleaseHandler(gameObject);
		}
	}
}
