// Stand-in for NGUI's UIButton: a colored button whose target is grey while it is shown as disabled.
using UnityEngine;

public class UIButton : UIButtonColor
{
	private readonly Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>Colors the target as enabled or disabled. Nothing is drawn, so there is no fade: immediate or not, the
	/// color is set at once.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Init();
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) widget.color = shouldBeEnabled ? mColor : disabledColor;
	}
}
