using UnityEngine;

/// <summary>
/// While enabled, types the text of the label on its object (the system-font one if it has one) a few characters at a
/// time, then disables itself; ShowAll ends the typing with the whole text shown.
/// </summary>
public class TypewriterEffectAdv : MonoBehaviour
{
	public float charsPerSecond = 40f;

	private UILabel label;
	private UISysFontLabel sysFontLabel;
	private string fullText;
	private float shown;

	void OnEnable()
	{
		label = GetComponent<UILabel>();
		sysFontLabel = GetComponent<UISysFontLabel>();
		fullText = sysFontLabel != null ? sysFontLabel.Text : label != null ? label.text : string.Empty;
		shown = 0f;
	}

	void Update()
	{
		shown += charsPerSecond * Time.deltaTime;
		if (shown >= fullText.Length)
		{
			ShowAll();
			return;
		}
		Show(fullText.Substring(0, (int)shown));
	}

	public void ShowAll()
	{
		Show(fullText);
		enabled = false;
	}

	private void Show(string text)
	{
		if (sysFontLabel != null)
		{
			sysFontLabel.Text = text;
		}
		else if (label != null)
		{
			label.text = text;
		}
	}
}
