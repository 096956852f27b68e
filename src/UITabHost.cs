using System.Collections;
using UnityEngine;

/// <summary>
/// The tabs of a menu: the tab pages below it, one shown at a time. The pages build their rows and hide
/// them when they start, so the first page is shown a frame later.
/// </summary>
public class UITabHost : MonoBehaviour
{
	private UITabController currentTab;

	public UITabController CurrentTab
	{
		get { return currentTab; }
	}

	IEnumerator Start()
	{
		yield return null;
		ShowTab(GetComponentInChildren<UITabController>());
	}

	/// <summary>
	/// Hides the page shown so far and shows the given one.
	/// </summary>
	public void ShowTab(UITabController tab)
	{
		if (currentTab != null && currentTab != tab)
		{
			currentTab.ShowPanel(false);
		}
		currentTab = tab;
		currentTab.ShowPanel(true);
	}

	/// <summary>
	/// Redraws the shown page, e.g. after a purchase changed the balances.
	/// </summary>
	public void RefreshCurrentTab()
	{
		currentTab.RefreshTab(false);
	}
}
