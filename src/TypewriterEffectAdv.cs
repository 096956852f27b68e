using UnityEngine;

/// <summary>
/// While enabled, types the text of the label on its object a few characters at a time, then disables itself;
/// ShowAll ends the typing with the whole text shown.
/// </summary>
public class TypewriterEffectAdv : MonoBehaviour
{
	public float charsPerSecond = 40f;

	private UILabel label;
	private string fullText;
	private float shown;

	void OnEnable()
	{
		label = GetComponent<UILabel>();
		fullText = label != null ? label.text : string.Empty;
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
		label.text = fullText.Substring(0, (int)shown);
	}

	public void ShowAll()
	{
		if (label != null)
		{
			label.text = fullText;
		}
		enabled = false;
	}
}
