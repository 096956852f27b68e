// Stand-in for NGUI's UIButtonColor: a button that colors a target object's widget; the target is its own object
// unless one is given, and the widget's color when the button starts is its normal color.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

	protected Color mColor = Color.white;
	private bool mStarted;

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	void Start()
	{
		Init();
	}

	/// <summary>Takes the normal color from the target's widget, once.</summary>
	protected void Init()
	{
		if (mStarted) return;
		mStarted = true;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) mColor = widget.color;
	}
}
