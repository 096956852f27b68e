// Stand-in for NGUI's TweenColor: tweens the color of the widget on its object (or the first below it).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	private UIWidget mWidget;

	protected override void OnUpdate(float factor)
	{
		if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
		if (mWidget != null) mWidget.color = Color.Lerp(from, to, factor);
	}
}
