/*
 * Support upgrade button that acts as the base button except for the label of the two slot-limit
 * keys.
 */
using UnityEngine;

public class UpgradeSupportButton : UpgradeButton {
	
	public override void SetupButton (UIPanel buttonOwner, PurchaseType type, Configuration config, Definition def, int currentLevel){
		base.SetupButton(buttonOwner, type, config, def, currentLevel);
		
		// Slot limits show the localized "Buy" text instead of the base label.
		if(def.Key == "SPSlotLimit" || def.Key == "summonSlotLimit") {
			buttonLabel.Text = Localization.instance.Get("txt_Buy");
		}
	}
	
	public override void RefreshButton () {
		base.RefreshButton();
	}
}
