// Stand-in for NGUI's UIButtonScale: while its button is pressed, its object is a little larger. Disabled, it does nothing.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	private readonly Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	private Vector3 mScale;
	private bool mPressed;

	void OnPress(bool isPressed)
	{
		if (!enabled || isPressed == mPressed) return;
		mPressed = isPressed;
		if (isPressed) mScale = transform.localScale;
		transform.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}
}
