// Stand-in for NGUI's UIButtonOffset: while its button is pressed, its object moves a little down and right. Disabled,
// it does nothing.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
	private readonly Vector3 pressed = new Vector3(2f, -2f, 0f);
	private Vector3 mPosition;
	private bool mPressed;

	void OnPress(bool isPressed)
	{
		if (!enabled || isPressed == mPressed) return;
		mPressed = isPressed;
		if (isPressed) mPosition = transform.localPosition;
		transform.localPosition = isPressed ? mPosition + pressed : mPosition;
	}
}
