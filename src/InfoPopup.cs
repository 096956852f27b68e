/*
 * Tints the message popup's image background by the hash's "UpgradeType" entry, after the base
 * message setup has run.
 */
using UnityEngine;
using System.Collections;

public class InfoPopup : MessagePopup {
	public const string ATTKEY_UPGRADE_TYPE = "UpgradeType";
	
	public override void SetupUI(Hashtable pAttributeHash) {
		base.SetupUI(pAttributeHash);
		
		// The entry must hold a boxed int matching an upgrade type. Any type other than Unit, Item
		// or Skill gets the "other" colour.
		if(imageBG && pAttributeHash.ContainsKey(ATTKEY_UPGRADE_TYPE)) {
			UpgradeManager.UpgradeType type = (UpgradeManager.UpgradeType) (int) pAttributeHash[ATTKEY_UPGRADE_TYPE];
			if(type == UpgradeManager.UpgradeType.Unit) {
				imageBG.color = UpgradeManager.COLOR_UNIT_ICON;
			} else if(type == UpgradeManager.UpgradeType.Item) {
				imageBG.color = UpgradeManager.COLOR_ITEM_ICON;
			} else if(type == UpgradeManager.UpgradeType.Skill) {
				imageBG.color = UpgradeManager.COLOR_SKILL_ICON;
			} else {
				imageBG.color = UpgradeManager.COLOR_OTHER_ICON;
			}
		}
	}
}
