// Stand-in for NGUI's UISprite: a widget that shows a sprite of an atlas by name, filled to an amount.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
	private float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
