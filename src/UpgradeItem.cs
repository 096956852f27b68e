/*
 * Builds the item tab of the upgrade screen. Start collects the shared item definitions plus the
 * PVE or PVP list for the profile's game mode, then adds the before-game items enabled for that
 * mode. It then creates one item button under the table for each definition that has a quantity
 * entry. ShowPanel shows or hides those button rows and refreshes them when shown. When a button
 * reports a shortfall, OnNotEnoughCash opens a popup, and the popup's close callback refreshes the
 * current tab through tabHost.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeItem : UITabController {
	
	public GameObject			upgradeItem;
	[SerializeField] private UITable
		   addTarget;
	[SerializeField] private	UITabHost tabHost;
	
	List<UpgradeButton>							upgradeButtonList;
	
	// Use this for initialization
	public void Start () {
		UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		UserProfile userProfile = Manager.UserProfileManager.GetSelectedProfile();
		Definition def;
		upgradeButtonList = new List<UpgradeButton>();
		GameObject o;
		// This is a copy of the profile's InGameItemQty, so adding before-game keys below does not
		// change the profile. Add throws if a before-game key is already present, for example a
		// key in both dictionaries.
		Dictionary<string, int> inGameItemQty = new Dictionary<string, int>(userProfile.InGameItemQty);
		List<Definition> inGameItemList;
		if(userProfile.GameMode == GamePlayMode.PVE) {
			inGameItemList = Manager.ItemConfig.GetSharedInGameItemList().ArrayToList();
			inGameItemList.AddRange(Manager.ItemConfig.GetPVEInGameItemList().ArrayToList());
		}
		else {
			inGameItemList = Manager.ItemConfig.GetSharedInGameItemList().ArrayToList();
			inGameItemList.AddRange(Manager.ItemConfig.GetPVPInGameItemList().ArrayToList());
		}
		for(int i=0; i<Manager.ItemConfig.BeforeItemList.Count; i++) {
			def = Manager.ItemConfig.BeforeItemList[i] as Definition;
			// The mode's enum name, such as "PVE", is used as the attribute key, and the item is
			// kept only when that attribute is exactly the string "1".
			if(((string)def.AttributeMap[System.Enum.GetName(typeof(GamePlayMode), userProfile.GameMode)]) ==  "1") {
				inGameItemList.Add(def);
				int qty = 0;
				// TryGetValue leaves qty at 0 when the profile has no count, so an enabled
				// before-game item still gets a row showing 0.
				Manager.UserProfileManager.GetSelectedProfile().BeforeGameItemQty.TryGetValue(def.Key, out qty);
				inGameItemQty.Add(def.Key, qty);
			}
		}
		for(int i=0; i<inGameItemList.Count; i++) {
			// Definitions with no quantity entry get no button at all.
			if(inGameItemQty.ContainsKey(inGameItemList[i].Key)) {
				Configuration config = Manager.ItemConfig;
				o = Instantiate(upgradeItem) as GameObject;
				// The row is parented first, then its scale and position are reset, so that the
				// table's Reposition places it.
				o.transform.parent = addTarget.transform;
				o.transform.localScale = Vector3.one;
				o.transform.localPosition = Vector3.zero;
				
				UpgradeItemButton upgradeItemButton = o.GetComponentInChildren<UpgradeItemButton>();
				upgradeItemButton.SetupButton(uiPanel, PurchaseType.Item, config, inGameItemList[i], inGameItemQty[inGameItemList[i].Key]);
				upgradeItemButton.OnNotEnoughCash = OnNotEnoughCash;
				upgradeButtonList.Add(upgradeItemButton);
			}
		}
		addTarget.Reposition();
		// The tab starts hidden without animation, and rows stay inactive until ShowPanel(true).
		ShowPanel(false, false);
	}
	
	public override void ShowPanel (bool show) {
		ShowPanel(show, true);
	}
	
	public override void ShowPanel (bool show, bool playAnimation) {
		base.ShowPanel(show, playAnimation);

		if(show) {
			for(int i=0; i<upgradeButtonList.Count; i++) {
				// The parent of the button component is the instantiated prefab root, so the whole
				// row is toggled.
				upgradeButtonList[i].transform.parent.gameObject.SetActiveRecursively(true);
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
		// Here a gem shortfall opens the shop and anything else opens the transfer popup.
		if(uType == BuyUnit.Gems) {
			Manager.PopupManager.ShowPopup(PopupType.Shop, OnShopPopupClose, null);
		}
		else {
			Manager.PopupManager.ShowPopup(PopupType.Transfer, OnShopPopupClose, null);
		}
	}
	
	/// <summary>
	/// Confirm and Close both rebuild the current tab, which shows the new balance, while Cancel
	/// changes nothing.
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
