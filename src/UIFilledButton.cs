using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An image button with a cool-down fill: once triggered, its fill sprite empties from full over the fill duration,
/// and the button takes presses again when it is empty. Buttons of a cool-down group are triggered together.
/// </summary>
public class UIFilledButton : UIImageButton
{
	public UISprite fillTarget;
	public bool filling;
	public bool allowPress = true;

	[SerializeField]
	private UILabel label;

	private List<UIFilledButton> coolDownGroup = new List<UIFilledButton>();
	private float fillDuration;
	private float fillTime;

	public List<UIFilledButton> CoolDownGroup
	{
		get { return coolDownGroup; }
		set { coolDownGroup = value; }
	}

	public UILabel Label
	{
		get { return label; }
		set { label = value; }
	}

	public bool AllowPress
	{
		get { return allowPress; }
		set { allowPress = value; }
	}

	public float FillDuration
	{
		get { return fillDuration; }
		set { fillDuration = value; }
	}

	/// <summary>
	/// Starts the cool-down fill, or stops it and empties the fill.
	/// </summary>
	public void TriggerButton(bool start)
	{
		filling = start;
		allowPress = !start;
		fillTime = 0f;
		fillTarget.fillAmount = start ? 1f : 0f;
	}

	public void TriggerGroupButton(bool start)
	{
		foreach (UIFilledButton button in coolDownGroup)
		{
			button.TriggerButton(start);
		}
	}

	public void SetGroupFillDuration(float seconds)
	{
		foreach (UIFilledButton button in coolDownGroup)
		{
			button.FillDuration = seconds;
		}
	}

	public void RemoveButtonInCoolDownGroup(UIFilledButton button)
	{
		coolDownGroup.Remove(button);
	}

	void Update()
	{
		if (!filling)
		{
			return;
		}
		fillTime += Time.deltaTime;
		fillTarget.fillAmount = fillDuration > 0f ? 1f - fillTime / fillDuration : 0f;
		if (fillTime >= fillDuration)
		{
			filling = false;
			allowPress = true;
		}
	}
}
