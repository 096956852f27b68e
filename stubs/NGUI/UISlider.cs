// Stand-in for NGUI's UISlider: a value from 0 to 1, snapped to numberOfSteps when there are more than one. A new
// value is sent as functionName to the eventReceiver; the value it starts with is sent once at Start.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps;

	private float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { Set(value, false); }
	}

	void Start()
	{
		Set(mValue, true);
	}

	private void Set(float value, bool force)
	{
		value = Mathf.Clamp01(value);
		if (numberOfSteps > 1) value = Mathf.RoundToInt(value * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
		if (value == mValue && !force) return;
		mValue = value;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
	}
}
