/*
 * Builds the hero upgrade tab in Start. It adds one UpgradeHeroButton row for the profile's
 * selected hero at the profile's hero level, then one UpgradeSPButton row per entry in the
 * profile's special-skill levels. Every row is wired to OnNotEnoughCash and kept in
 * upgradeButtonList, which ShowPanel uses to toggle and refresh the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeHero : UITabController
{
    public GameObject upgardeHeroItem;
    public GameObject upgradeSPItem;

    [SerializeField] private UITable addTarget;
    [SerializeField] private UITabHost tabHost;

    private List<UpgradeButton> upgradeButtonList;

    public void Start()
    {
        // The nearest UIPanel above this tab becomes the holder passed to each row.
        UIPanel buttonOwner = NGUITools.FindInParents<UIPanel>(gameObject);

        UserProfileManager userProfileMgr = Manager.UserProfileManager;

        upgradeButtonList = new List<UpgradeButton>();
        // 히어로 업그레이드 버튼
        GameObject item = (GameObject)Instantiate(upgardeHeroItem);
        item.transform.parent = addTarget.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;

        Definition def;
        // The hero prefab must contain an UpgradeHeroButton. It is set up from the army unit
        // configuration as a Hero purchase.
        UpgradeButton upgradeButton = item.GetComponentInChildren<UpgradeHeroButton>();
        def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(userProfileMgr.GetSelectedHero());
        upgradeButton.SetupButton(buttonOwner, PurchaseType.Hero, Manager.ArmyUnitConfig, def, userProfileMgr.GetSelectedProfile().HeroLevel);
        upgradeButton.OnNotEnoughCash = OnNotEnoughCash;

        // 나한테 필요한 아이템
        upgradeButtonList.Add(upgradeButton);

        int i = 0;
		
        // SpecialSkill Button
        i = 0;
        // Rows follow the enumeration order of a copy of the profile's special-skill dictionary.
        // Each key is looked up in SpConfig.
        Dictionary<string, ObjectLevelDefinition> spLevel = new Dictionary<string, ObjectLevelDefinition>(userProfileMgr.GetSelectedProfile().SPLevel);
        foreach (KeyValuePair<string, ObjectLevelDefinition> entry in spLevel)
        {
            Configuration config = Manager.SpConfig;

            def = config.GetDefinitionByInternalKey(entry.Key);


            item = (GameObject)Instantiate(upgradeSPItem);
            item.transform.parent = addTarget.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            // The skill prefab must contain an UpgradeSPButton. Each is set up as a SpecialSkill
            // purchase at its saved level.
            upgradeButton = item.GetComponentInChildren<UpgradeSPButton>();
            upgradeButton.SetupButton(buttonOwner, PurchaseType.SpecialSkill, config, def, int.Parse(entry.Value.LevelNum));
            upgradeButton.OnNotEnoughCash = OnNotEnoughCash;

            // 나한테 필요한 아이템
            upgradeButtonList.Add(upgradeButton);

            i++;
        }
        // Laid out once after the hero row and all skill rows exist.
        addTarget.Reposition();
        // Requires a UIButton component on this tab object.
        GetComponent<UIButton>().UpdateColor(false, true);
        // The tab starts hidden, without animation.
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
            // ShowPanel can run before Start has built the list, so both paths guard against null.
            if (upgradeButtonList != null)
            {
                for (int i = 0; i < upgradeButtonList.Count; i++)
                {
                    upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(true);
                    upgradeButtonList[i].RefreshButton();
                }
            }
		}
		else
		{
            if (upgradeButtonList != null)
            {
                for (int i = 0; i < upgradeButtonList.Count; i++)
                {
                    upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(false);
                }
            }
		}
        // Runs even when the list is null, re-laying out the table after every toggle.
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
        // Confirm and Close refresh the current tab so all rows reprice. Cancel does nothing.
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
