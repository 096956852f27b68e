using UnityEngine;

/// <summary>
/// A page of a UITabHost. It sits on its tab button: a tap on the button shows the page, and the button is
/// lit while the page is shown. The pages show and hide their own rows.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class UITabController : MonoBehaviour
{
	public virtual void ShowPanel(bool show)
	{
		ShowPanel(show, true);
	}

	public virtual void ShowPanel(bool show, bool playAnimation)
	{
		GetComponent<UIButton>().UpdateColor(show, !playAnimation);
	}

	/// <summary>
	/// Shows the page again, so its rows are drawn anew.
	/// </summary>
	public virtual void RefreshTab(bool playAnimation)
	{
		ShowPanel(true, playAnimation);
	}

	void OnClick()
	{
		NGUITools.FindInParents<UITabHost>(gameObject).ShowTab(this);
	}
}
