/*
 * Builds the creature upgrade tab. Awake copies the profile's army levels and keeps only the keys
 * the army unit configuration recognises as units. For each one it instantiates a row under the
 * table and sets up its UpgradeCreatureButton as a Unit purchase at the saved level. ShowPanel
 * toggles the rows and refreshes them when shown. Shortfalls reported by the rows open shop popups
 * that refresh the tab when they close.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeCreature : UITabController
{
    public GameObject upgradeCreatureItem;

    [SerializeField] private UITable addTarget;
    [SerializeField] private UITabHost tabHost;

    private List<UpgradeButton> upgradeButtonList;

    public void Awake()
    {
        // The nearest UIPanel above this tab is passed to every row as its holder.
        UIPanel buttonOwner = NGUITools.FindInParents<UIPanel>(gameObject);

        UserProfileManager userProfileMgr = Manager.UserProfileManager;

        upgradeButtonList = new List<UpgradeButton>();

        GameObject item;
        Definition def;
        UpgradeButton upgradeCreature;
        // The loop runs over a copy, so changes to the profile's dictionary during setup cannot
        // break the enumeration.
        Dictionary<string, ObjectLevelDefinition> createatureList = 
            new Dictionary<string, ObjectLevelDefinition>(userProfileMgr.GetSelectedProfile().AllArmyLevel);
        foreach(KeyValuePair<string, ObjectLevelDefinition> entry in createatureList)
        {
            Configuration config = Manager.ArmyUnitConfig;
            // Keys that are not army units get no row.
            if (Manager.ArmyUnitConfig.IsUnitKey(entry.Key) == false)
            {
                config = Manager.EnvUnitConfig;
                continue;
            }

            def = config.GetDefinitionByInternalKey(entry.Key);
            
            item = (GameObject) Instantiate(upgradeCreatureItem);
            item.transform.parent = addTarget.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            // The item prefab must contain an UpgradeCreatureButton. Storing it under the base
            // type still calls its RefreshButton override.
            upgradeCreature = item.GetComponentInChildren<UpgradeCreatureButton>();
            upgradeCreature.SetupButton(buttonOwner, PurchaseType.Unit, config, def, int.Parse(entry.Value.LevelNum));
            // The row's OnNotEnoughCash callback is set to this tab's OnNotEnoughCash.
            upgradeCreature.OnNotEnoughCash = OnNotEnoughCash;
            upgradeButtonList.Add(upgradeCreature);
        }
        // Positions are laid out once after all rows exist. The tab then starts hidden, without
        // animation.
        addTarget.Reposition();
        ShowPanel(false, false);
    }

	public override void ShowPanel (bool show)
	{
		// The one-argument form always animates.
		ShowPanel(show, true);
	}

	public override void ShowPanel (bool show, bool playAnimation)
	{
		base.ShowPanel (show, playAnimation);

		if (show)
		{
			for (int i = 0; i < upgradeButtonList.Count; i++)
			{
				// Toggles each row's parent, the instantiated item, rather than the button object.
				// Showing also refreshes every row so it matches current cash and progress.
				upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(true);
				upgradeButtonList[i].RefreshButton();
			}
		}
		else
		{
            for (int i = 0; i < upgradeButtonList.Count; i++)
			{
				upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
        // Re-laid out after every toggle so the table matches the rows' new active state.
        addTarget.Reposition();
	}

    public void OnNotEnoughCash(BuyUnit uType)
    {
        // Gems open the Shop popup and any other currency opens the Transfer popup.
        if (uType == BuyUnit.Gems)
        {
            Manager.PopupManager.ShowPopup(PopupType.Shop, OnShopPopupClose, null);
        }
        else
        {
            Manager.PopupManager.ShowPopup(PopupType.Transfer, OnShopPopupClose, null);
        }
    }
    public void OnShopPopupClose(PopupResponse response)
    {
        // Confirm and Close refresh the current tab so every row reprices. Cancel does nothing.
        switch (response)
        {
            case PopupResponse.Confirm:
                {
                    if (tabHost != null)
                        tabHost.RefreshCurrentTab();
                    break;
                }
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Close:
                {
                    if (tabHost != null)
                        tabHost.RefreshCurrentTab();
                    break;
                }
        }
    }
}
