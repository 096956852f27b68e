/*
 * Upgrade button for a special skill that, after the base setup and refresh, shows an attack
 * value. A locked skill shows a blank value. If the definition names an "upgradeAttribute", that
 * attribute's value is shown. Otherwise the value is the sum of damage times hit count over the
 * SpConfig key arrays. An owned skill reads its current level, and an unowned one (-1) previews
 * level 1 or the base definition.
 */
using UnityEngine;

public class UpgradeSPButton : UpgradeButton {
	
	public UISprite			atkIcon;
	public UISysFontLabel	atkText;
	
	public override void SetupButton (UIPanel buttonOwner, PurchaseType type, Configuration config, Definition def, int currentLevel){
		base.SetupButton(buttonOwner, type, config, def, currentLevel);
		// Unlike the item button, setup refreshes at once so the value is filled in straight away.
		RefreshButton();
	}
	
	public override void RefreshButton () {
		
		base.RefreshButton();
		
		if(isLocked) {
			// A single space is used rather than an empty string.
			atkText.Text = " ";
			return;
		}
		else {
			atkIcon.enabled = true;
			
			if(def.AttributeMap["upgradeIcon"] != null) {
				atkIcon.spriteName = def.GetAttributeValue("upgradeIcon");
			}
			
			float total = 0;
			if(currentLevel != -1) {
				
				ObjectLevelDefinition lvDef = config.GetSpecificLevel(def.Key, currentLevel);
				if(def.AttributeMap["upgradeAttribute"] != null && (lvDef.GetAttributeValue((string)(def.AttributeMap["upgradeAttribute"]))) != null){
					total = float.Parse(lvDef.GetAttributeValue((string)(def.AttributeMap["upgradeAttribute"])));
				}
				
				else{
					// KEY_ATTACK_DAMAGE and KEY_ATTACK_HIT_COUNT are matched by index: damage
					// comes from the level and hit count from the definition. For example, 20×3
					// plus 10×1 gives 70.
					for(int i=0;i<Manager.SpConfig.KEY_ATTACK_DAMAGE.Length;i++){
						if(lvDef.HasAttribute(Manager.SpConfig.KEY_ATTACK_DAMAGE[i])) {
							total += (float.Parse(lvDef.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]))) * (float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i])));
						}
					}
				}
			}
				
			else {
				// An unowned skill previews level 1. The named attribute is looked up on the
				// definition first and on level 1 second.
				ObjectLevelDefinition lvDef = config.GetSpecificLevel(def.Key, 1);
				
				string upgradeAttributeValue = null;
				/*
				 * Object Defintion | attribute Value | AttributeNotation
				 * -------------------------| ------------------| -----------------
				 * upgradeAttribute : 		Exist							|   target Attribute exist on definition															Exist
				 * upgradeAttribute : 		Exist							| 	target Attribute exist on lvDef															Exist
				 * upgradeAttribute : 		Exist							|   target Attribute does not  exist on definition and lvDef							null
				 * upgradeAttribute : 		NONE							|   target Attribute not exist												   N/A							
				 * */
				if (def.AttributeMap["upgradeAttribute"] != null)
				{
					if (def.AttributeMap[(string)(def.AttributeMap["upgradeAttribute"])] != null)
					{//1
						upgradeAttributeValue = def.GetAttributeValue((string)(def.AttributeMap["upgradeAttribute"]));
					}
					else if (lvDef.HasAttribute((string)(def.AttributeMap["upgradeAttribute"])))
					{//2
						upgradeAttributeValue = lvDef.GetAttributeValue((string)(def.AttributeMap["upgradeAttribute"]));
					}
				}
				
				
				if(def.AttributeMap["upgradeAttribute"]!=null && upgradeAttributeValue!=null){
					total = float.Parse(upgradeAttributeValue);
				}
				else{
					// This fallback reads damage from the base definition, not from level 1.
					for(int i=0;i<Manager.SpConfig.KEY_ATTACK_DAMAGE.Length;i++){
						if(def.AttributeMap[Manager.SpConfig.KEY_ATTACK_DAMAGE[i]] != null) {
							total += (float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]))) * (float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i])));
						}
					}
				}
			}
			atkText.Text = total.ToString();
		}
	}
}
