/*
 * A button for buying a consumable item. RefreshButton shows a "Buy" label, the price and a
 * currency icon read from the definition, and the owned quantity, and it turns the price red when
 * the selected profile cannot afford it. ClickUpgrade buys one unit through
 * UpgradeManager.PurchaseItem and then closes the last panel.
 */
using UnityEngine;

public class UpgradeItemButton : UpgradeButton {
	
	private const string KEY_BUY_UNIT = "buyUnit";
	private const string KEY_UPGRADE_PRICE = "upgradePrice";
	private const string KEY_UNLOCK_LEVEL = "unlockLevel";
	private const string KEY_UNLOCK_PRICE = "unlockPrice";
	
	private int			qty;
	
	public UISysFontLabel	qtyText;
	
	public override void SetupButton (UIPanel buttonOwner, PurchaseType type, Configuration config, Definition def, int qty)
	{
		this.qty = qty;
		base.SetupButton(buttonOwner, type, config, def, qty);
	}
	
	public override void RefreshButton () {
		base.RefreshButton();
		upgradeIcon.MakePixelPerfect();
		isMaxLevel = false;
		
		buttonLabel.Text = Localization.instance.Get("txt_Buy");
		levelLabel.enabled = false;

		// With no buyUnit attribute, "0" is parsed, which gives the BuyUnit value whose number is
		// 0. A missing price counts as free.
		string buyUnitDef = def.AttributeMap[KEY_BUY_UNIT] == null ? "0" : def.AttributeMap[KEY_BUY_UNIT].ToString();
		int buyAmount = def.AttributeMap[KEY_UPGRADE_PRICE] == null ? 0 : int.Parse(def.AttributeMap[KEY_UPGRADE_PRICE].ToString());
		
		BuyUnit bUnit = (BuyUnit) System.Enum.Parse(typeof(BuyUnit), buyUnitDef);
		
		buyUnitSprite.enabled = true;
		// Any unit other than Coins shows the gems icon.
		buyUnitSprite.spriteName = bUnit == BuyUnit.Coins ? "icon_coins" : "icon_gems";
			
		buyAmountLabel.Text = buyAmount.ToString();
		
		// The quantity comes from the in-game dictionary first and falls back to before-game; a
		// key in neither counts as 0, as the tab that creates the button counts it.
		if(Manager.UserProfileManager.GetSelectedProfile().InGameItemQty.ContainsKey(def.Key))
			qty = Manager.UserProfileManager.GetSelectedProfile().InGameItemQty[def.Key];
		else
			Manager.UserProfileManager.GetSelectedProfile().BeforeGameItemQty.TryGetValue(def.Key, out qty);
		qtyText.Text = "x " + qty;
		
		UserProfile userProfile = Manager.UserProfileManager.GetSelectedProfile();
		int currency = (bUnit == BuyUnit.Coins) ? userProfile.Coins : userProfile.Gems;
		// Equal funds count as enough, so 100 coins against a price of 100 stays normal. Only a
		// shortfall sets notEnoughCash here.
		if(currency < buyAmount) {
			notEnoughCash = true;
			buyAmountLabel.color = Color.red;
		}
	}
	
	public override void ClickUpgrade () {
		Debug.Log("upgrade called");
		if(Manager.UpgradeManager.PurchaseItem(def.Key)) {
			tabHost.CurrentTab.RefreshTab(false);
		}
		// The panel closes whether or not the purchase succeeded.
		Manager.PanelManager.CloseLastPanel();
	}
}
