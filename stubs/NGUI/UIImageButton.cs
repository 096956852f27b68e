// Stand-in for NGUI's UIImageButton: a button that shows its normal sprite, and its pressed sprite while pressed,
// on the target sprite (the first sprite on or below its object unless one is given). Disabled, it changes nothing.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	void OnEnable()
	{
		Show(normalSprite);
	}

	void OnPress(bool pressed)
	{
		if (enabled) Show(pressed ? pressedSprite : normalSprite);
	}

	private void Show(string sprite)
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}
