/*
 * Builds the support tab. Start creates rows in a fixed order: the base, using the creature
 * prefab, then the mp generator, then one creature row per environment unit, then one support row
 * for each remaining support level. Each button gets its purchase type, config, definition and
 * parsed current level, and shortfalls open the same popups as the item tab. ShowPanel toggles and
 * refreshes rows as the item tab does.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeSupport : UITabController {
	
	public GameObject			upgradeCreatureItem;
	public GameObject			upgradeSupportItem;
	
	[SerializeField] private UITable		addTarget;
	
	[SerializeField]
	private UITabHost tabHost;
	
	List<UpgradeButton>							upgradeButtonList;
	
	// Use this for initialization
	public void Start () {
		
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		UserProfileManager upM = Manager.UserProfileManager;
		
		upgradeButtonList = new List<UpgradeButton>();
		
		//upgrade town
		GameObject o = Instantiate(upgradeCreatureItem) as GameObject;
		o.transform.parent = addTarget.transform;
		o.transform.localScale = Vector3.one;
		o.transform.localPosition = Vector3.zero;
		
		Definition def;
		UpgradeButton upgradeButton = o.GetComponentInChildren<UpgradeCreatureButton>();
		def = Manager.EnvUnitConfig.BaseDef;
		ObjectLevelDefinition currentLevel = upM.GetSelectedProfile().GetCurrectLevel(Manager.EnvUnitConfig, def.Key);
		upgradeButton.SetupButton(uiPanel, PurchaseType.Base, Manager.EnvUnitConfig, def, int.Parse(currentLevel.LevelNum));
		upgradeButton.OnNotEnoughCash = OnNotEnoughCash;
		upgradeButtonList.Add(upgradeButton);
		
		//upgrade mpGenerator
		ObjectLevelDefinition mpLevel = upM.GetSelectedProfile().AllSupportLevel["mpGeneratorLevel"];
		def = Manager.GameConfig.GetDefinitionByInternalKey("mpGeneratorLevel");
		o = Instantiate(upgradeSupportItem) as GameObject;
		o.transform.parent = addTarget.transform;
		o.transform.localScale = Vector3.one;
		o.transform.localPosition = Vector3.zero;
		
		upgradeButton = o.GetComponentInChildren<UpgradeSupportButton>();
		upgradeButton.SetupButton(uiPanel, PurchaseType.Support, Manager.GameConfig, def, int.Parse(mpLevel.LevelNum));
		upgradeButton.OnNotEnoughCash = OnNotEnoughCash;
		upgradeButtonList.Add(upgradeButton);
		
		//upgrade Army
		Dictionary<string, ObjectLevelDefinition> unitLvs = new Dictionary<string, ObjectLevelDefinition>(upM.GetSelectedProfile().AllArmyLevel);
		
		List<Definition> envList = Manager.EnvUnitConfig.EnvUnitList.ArrayToList();
		for(int i=0; i<envList.Count; i++) {
			// Every environment unit key must exist in the army levels, or the indexer throws.
			int lastPurchased = int.Parse(unitLvs[envList[i].Key].LevelNum);
			
			o = Instantiate(upgradeCreatureItem) as GameObject;
			o.transform.parent = addTarget.transform;
			o.transform.localScale = Vector3.one;
			o.transform.localPosition = Vector3.zero;
			
			upgradeButton = o.GetComponentInChildren<UpgradeCreatureButton>();
			upgradeButton.SetupButton(uiPanel, PurchaseType.Unit, Manager.EnvUnitConfig, envList[i], lastPurchased);
			upgradeButton.OnNotEnoughCash = OnNotEnoughCash;
			upgradeButtonList.Add(upgradeButton);
		}
		
		// Iterates a copy of the support levels. Row order follows Dictionary enumeration, which
		// the library does not guarantee.
		Dictionary<string, ObjectLevelDefinition> supportLvs = new Dictionary<string, ObjectLevelDefinition>(upM.GetSelectedProfile().AllSupportLevel);
		Configuration config;
		foreach(KeyValuePair<string, ObjectLevelDefinition> entry in supportLvs) {
			if(entry.Key == "mpGeneratorLevel") {
				continue;
			}
			config = Manager.GameConfig;
			
			def = config.GetDefinitionByInternalKey(entry.Key);
			
			o = Instantiate(upgradeSupportItem) as GameObject;
			o.transform.parent = addTarget.transform;
			o.transform.localScale = Vector3.one;
			o.transform.localPosition = Vector3.zero;
			
			upgradeButton = o.GetComponentInChildren<UpgradeSupportButton>();
			upgradeButton.SetupButton(uiPanel, PurchaseType.Support, config, def, int.Parse(entry.Value.LevelNum));
			upgradeButton.OnNotEnoughCash = OnNotEnoughCash;
			upgradeButtonList.Add(upgradeButton);
		}
		
		addTarget.Reposition();
		// The tab starts hidden without animation.
		ShowPanel(false, false);
	}
	
	public override void ShowPanel (bool show) {
		ShowPanel(show, true);
	}
	
	public override void ShowPanel (bool show, bool playAnimation) {
		base.ShowPanel(show, playAnimation);

		if(show) {
			for(int i=0; i<upgradeButtonList.Count; i++) {
				upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(true);
				// Each show refreshes prices and levels, which may have changed since the last
				// show.
				upgradeButtonList[i].RefreshButton();
			}
		}
		else {
			for(int i=0; i<upgradeButtonList.Count; i++) {
				upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
		addTarget.Reposition();
	}
	
	public void OnNotEnoughCash(BuyUnit uType) {
		// As in the other tabs, a gem shortfall opens the shop and a coin shortfall the transfer popup.
		if(uType == BuyUnit.Gems) {
			Manager.PopupManager.ShowPopup(PopupType.Shop, OnShopPopupClose, null);
		}
		else {
			Manager.PopupManager.ShowPopup(PopupType.Transfer, OnShopPopupClose, null);
		}
	}
	
	/// <summary>
	/// Confirm and Close rebuild the current tab, while Cancel changes nothing.
	/// </summary>
	public void OnShopPopupClose(PopupResponse response) {
		switch(response) {
		case PopupResponse.Confirm:
			//refresh the upgrade panel
			if(tabHost != null) {
				tabHost.RefreshCurrentTab();
			}
			break;
		case PopupResponse.Cancel:
			//exit
			break;
		case PopupResponse.Close:
			if(tabHost != null) {
				tabHost.RefreshCurrentTab();
			}
			break;
		}
	}
}
