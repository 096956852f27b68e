/*
 * Fills the upgrade or purchase panel for one object from the Definition and Configuration passed
 * in the attribute hash. SetupUI reads the player's level for the object: an owned object (level
 * other than -1) shows its current and next level side by side, while a new buy shows the unlock
 * price and either the held item quantity or level-1 stats. Attack values come from the upgrade
 * attribute or, failing that, from SetupAttackText. Along the way the noneAtt, noneHP and isItem
 * flags are set, and HideUselessInfo reads them at the end to hide empty rows and re-center the
 * rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradePopup : BasicPopup
{
	
		//****************************************
		//* 		    Constants   			 *
		//****************************************
		public const string ATTKEY_POPUP_CONFIG = "Configuration";
		/// <summary>
		/// Keys under which SetupUI expects the Definition and Configuration; the casts there throw
		/// if a value has another type.
		/// </summary>
		public const string ATTKEY_POPUP_DEFINITION = "Definition";
		
		//****************************************
		//* 		Private Attributes   	   	 *
		//****************************************
		[SerializeField]private UIPanel		levelPanel;
		/// <summary>
		/// Indexed by InfoTransfom ordinals, so the serialized order must match that enum.
		/// </summary>
		[SerializeField]private Transform[] infoTransform;
		
		[SerializeField]private UISprite	atkIcon;
		[SerializeField]private UISprite	nextAtkIcon;
		[SerializeField]private UISprite	lvupArrow;
		[SerializeField]private UISprite	upgradeIcon;
		[SerializeField]private UISprite	upgradeIconBG;
		[SerializeField]private UISprite	buyUnitIcon;
		[SerializeField]private UISprite	warningIcon;
		
		/// <summary>
		/// Indexed by InfoLabel ordinals; the Price label's text is later parsed as the price to
		/// compare against the balance.
		/// </summary>
		[SerializeField]private UILabel[]	infoLabels;
		[SerializeField]private UILabel		desc;
		
		private Definition def;
		private Configuration config;
		
		private int currentLevel;
		
		/// <summary>
		/// Set by SetupAttackText when a level has no damage-type attribute.
		/// </summary>
		private bool noneAtt;
		/// <summary>
		/// Set only when the next level lacks maxLife; read by HideUselessInfo.
		/// </summary>
		private bool noneHP;
		/// <summary>
		/// Set when the selected profile holds a quantity for def.Key; HideUselessInfo then
		/// disables the level panel.
		/// </summary>
		private bool isItem;
		private int itemQty;
		
		//****************************************
		//* 			  Constant       			 *
		//****************************************
		private const string KEY_BUY_UNIT				= "buyUnit";
		private const string KEY_UPGRADE_PRICE			= "upgradePrice";
		private const string KEY_UNLOCK_LEVEL			= "unlockLevel";
		private const string KEY_UNLOCK_PRICE			= "unlockPrice";
		private const string KEY_UPGRADE_ATTRIBUTE		= "upgradeAttribute";
		
		//****************************************
		//* 				 Enums     				 *
		//****************************************
		private enum InfoLabel
		{
			/// <summary>
			/// Order matters: Qty is 8 and QtyTxt is 9, so infoLabels needs at least ten entries.
			/// </summary>
			Name,
			Price,
			Level,
			CurAttribute,
			CurLife,
			NextLevel,
			NextAttribute,
			NextLife,
			Qty, // For Item Only
			QtyTxt // For Item Only
		}
		
		private enum InfoTransfom
		{
			/// <summary>
			/// CurrentHP is 0, CurrentAtk 1, NextHP 2 and NextAtk 3 within infoTransform.
			/// </summary>
			CurrentHP,
			CurrentAtk,
			NextHP,
			NextAtk
		}
		
		//****************************************
		//*   Constructors, Destructors, etc    	 *
		//****************************************
		public UpgradePopup()
        {
			
        }
		
		//****************************************
		//*              Mutators                 *
		//****************************************
		public override PopupType GetPopupType()
    	{
			return PopupType.Upgrade;
    	}
		
		public override void SetupUI(Hashtable pAttributeHash)
		{
			Localization local = Localization.instance;
			
			def = (Definition)pAttributeHash[ATTKEY_POPUP_DEFINITION];
			config = (Configuration)pAttributeHash[ATTKEY_POPUP_CONFIG];
			
			// Defaults to "0" when the hash has no buyUnit; an owned object overwrites it from its
			// current level, and Enum.Parse below accepts either a BuyUnit name or an integer.
			string buyUnit = !pAttributeHash.ContainsKey(KEY_BUY_UNIT) ? "0" : pAttributeHash[KEY_BUY_UNIT].ToString();
			
			// -1 marks an object the profile does not own yet and selects the new-buy branch.
			currentLevel = int.Parse(Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum);
			
			if(def.AttributeMap["icon"] != null)
			{
				upgradeIcon.spriteName = def.GetAttributeValue("icon");
			}
			if(def.AttributeMap["name"] != null)
			{
				infoLabels[(int)InfoLabel.Name].text = local.Get(def.GetAttributeValue("name"));
			}
			if(def.AttributeMap["upgradeIcon"] != null)
			{
				atkIcon.spriteName = def.GetAttributeValue("upgradeIcon");
				nextAtkIcon.spriteName = atkIcon.spriteName;
			}
			
			UpgradeManager.UpgradeType unitType = UpgradeManager.UpgradeType.Other;
			// The background is tinted only when the sprite is assigned; unitType wins over
			// itemType, which wins over owner.
			if(upgradeIconBG)
			{
				if(def.AttributeMap["unitType"] != null)
				{
					unitType = UpgradeManager.UpgradeType.Unit;
					upgradeIconBG.color = UpgradeManager.COLOR_UNIT_ICON;
				}
				else if(def.AttributeMap["itemType"] != null)
				{
					unitType = UpgradeManager.UpgradeType.Item;
					upgradeIconBG.color = UpgradeManager.COLOR_ITEM_ICON;
				}
				else if(def.AttributeMap["owner"] != null)
				{
					unitType = UpgradeManager.UpgradeType.Skill;
					upgradeIconBG.color = UpgradeManager.COLOR_SKILL_ICON;
				}
				else
				{
					unitType = UpgradeManager.UpgradeType.Other;
					upgradeIconBG.color = UpgradeManager.COLOR_OTHER_ICON;
				}
			}
			
			if(currentLevel != -1)
			{
				ObjectLevelDefinition currentLevelDef = config.GetSpecificLevel(def.Key, currentLevel);
				// Level 3 shows "Level 3" against "Level 4", taken from these two definitions.
				ObjectLevelDefinition nextLevelDef = config.GetSpecificLevel(def.Key, currentLevel + 1);
				
				buyUnit = currentLevelDef.GetAttributeValue(KEY_BUY_UNIT);
				infoLabels[(int)InfoLabel.Price].text = currentLevelDef.GetAttributeValue(KEY_UPGRADE_PRICE);
				infoLabels[(int)InfoLabel.Level].text = local.Get("txt_Level") + " " + currentLevel.ToString();
				infoLabels[(int)InfoLabel.NextLevel].text = local.Get("txt_Level") + " " + (currentLevel + 1).ToString();
				
				// The upgradeAttribute entry names which level attribute to show; if it or its
				// value is absent, SetupAttackText derives a damage value instead.
				if(def.AttributeMap[KEY_UPGRADE_ATTRIBUTE] != null && currentLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]) != null)
				{
					infoLabels[(int)InfoLabel.CurAttribute].text = currentLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]);
				}
				else
				{
					SetupAttackText(InfoLabel.CurAttribute, def, currentLevel);
				}
				
				if(currentLevelDef.HasAttribute("maxLife") && currentLevelDef.GetAttributeValue("maxLife") != null)
				{
					infoLabels[(int)InfoLabel.CurLife].text = currentLevelDef.GetAttributeValue("maxLife");
				}
				else
				{
					// Without HP the HP rows are hidden and the attack rows moved to local zero.
					infoTransform[(int)InfoTransfom.CurrentHP].gameObject.SetActive(false);
					infoTransform[(int)InfoTransfom.NextHP].gameObject.SetActive(false);
					infoTransform[(int)InfoTransfom.CurrentAtk].localPosition = Vector3.zero;
					infoTransform[(int)InfoTransfom.NextAtk].localPosition = Vector3.zero;
				}
				
				if(def.AttributeMap[KEY_UPGRADE_ATTRIBUTE] != null && nextLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]) != null)
				{
					infoLabels[(int)InfoLabel.NextAttribute].text = nextLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]);
				}
				else
				{
					SetupAttackText(InfoLabel.NextAttribute, def, currentLevel + 1);
				}
				
				if(nextLevelDef.HasAttribute("maxLife") && nextLevelDef.GetAttributeValue("maxLife") != null)
				{
					infoLabels[(int)InfoLabel.NextLife].text = nextLevelDef.GetAttributeValue("maxLife");
				}
				else
				{
					// Only the next level's missing maxLife marks noneHP; the current level's
					// absence is handled by hiding rows above.
					noneHP = true;
				}
			}
			else // New buy!
			{
				// Price.
				if(def.AttributeMap[KEY_UNLOCK_PRICE] != null)
				{
					// Price precedence is unlockPrice, then upgradePrice, then "0".
					infoLabels[(int)InfoLabel.Price].text = def.AttributeMap[KEY_UNLOCK_PRICE].ToString();
				}
				else if(def.AttributeMap[KEY_UPGRADE_PRICE] != null)
				{
					infoLabels[(int)InfoLabel.Price].text = def.AttributeMap[KEY_UPGRADE_PRICE].ToString();
				}
				else
				{
					infoLabels[(int)InfoLabel.Price].text = "0";
				}
				
				levelPanel.enabled = false;
				
				infoTransform[(int)InfoTransfom.CurrentHP].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextHP].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.CurrentAtk].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextAtk].gameObject.SetActive(false);
				
				
				
				// Item Check.
				int ownedQty = -1;
				// InGameItemQty is checked before BeforeGameItemQty; a miss still writes 0 into
				// itemQty, so ownedQty, not itemQty, records whether a key was found.
				if(Manager.UserProfileManager.GetSelectedProfile().InGameItemQty.TryGetValue(def.Key, out this.itemQty))
				{
					ownedQty = this.itemQty;
					isItem = true;
				}
				else if(Manager.UserProfileManager.GetSelectedProfile().BeforeGameItemQty.TryGetValue(def.Key, out this.itemQty))
				{
					ownedQty = this.itemQty;
					isItem = true;
				}
				
				if(ownedQty != -1)
				{
					// A held quantity of 3 shows "x 3", and the level-up arrow is hidden.
					infoLabels[(int)InfoLabel.Qty].text = "x " + this.itemQty; // Qty
					
					infoLabels[(int)InfoLabel.Qty].enabled = true;
					infoLabels[(int)InfoLabel.QtyTxt].enabled = true;
					
					lvupArrow.gameObject.SetActive(false);
					
					upgradeIcon.MakePixelPerfect();
					
					isItem = true;
				}
				
				// HP/Upgrade text Check.
				if(!isItem)
				{
					// Previews level-1 stats for a non-item object being bought.
					ObjectLevelDefinition firstLevelDef = config.GetSpecificLevel(def.Key, 1);
					
					
					if(firstLevelDef.HasAttribute("maxLife") && firstLevelDef.GetAttributeValue("maxLife") != null)
					{
						infoLabels[(int)InfoLabel.CurLife].text = firstLevelDef.GetAttributeValue("maxLife");
					}
					else
					{
						infoTransform[(int)InfoTransfom.CurrentHP].gameObject.SetActive(false);
						infoTransform[(int)InfoTransfom.NextHP].gameObject.SetActive(false);
						infoTransform[(int)InfoTransfom.CurrentAtk].localPosition = Vector3.zero;
						infoTransform[(int)InfoTransfom.NextAtk].localPosition = Vector3.zero;
					}
					
					// Attribue text check.
					if(def.AttributeMap[KEY_UPGRADE_ATTRIBUTE] != null && firstLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]) != null)
					{
						infoLabels[(int)InfoLabel.CurAttribute].text = firstLevelDef.GetAttributeValue((string)def.AttributeMap[KEY_UPGRADE_ATTRIBUTE]);
					}
					else
					{
						// No upgrade attribute: the level panel is reused to show only the next
						// column as "Level 1", with the attack row moved to local zero and filled
						// by SetupAttackText, which may hide it again and set noneAtt.
						lvupArrow.gameObject.SetActive(false);
						
						infoTransform[(int)InfoTransfom.NextAtk].gameObject.SetActive(true);
						infoTransform[(int)InfoTransfom.NextAtk].localPosition = Vector3.zero;
						
						infoLabels[(int)InfoLabel.NextLevel].text = local.Get("txt_Level") + " 1";
						infoLabels[(int)InfoLabel.Level].text = " ";
						
						levelPanel.enabled = true;
						
						SetupAttackText(InfoLabel.NextAttribute, def, 1);
					}
				}
				
				// The new-buy layout drops the name and quantity labels by 20 units.
				infoLabels[(int)InfoLabel.Name].transform.localPosition += new Vector3(0, -20, 0);
				
				infoLabels[(int)InfoLabel.Qty].transform.localPosition += new Vector3(0, -20, 0); // Qty
				infoLabels[(int)InfoLabel.QtyTxt].transform.localPosition += new Vector3(0, -20, 0); // Qty
			}
			
			desc.enabled = false;
			
			// Enum.Parse throws if buyUnit is neither a BuyUnit name nor an integer.
			BuyUnit buyCurrency = (BuyUnit)System.Enum.Parse(typeof(BuyUnit), buyUnit);
			
			// Coins selects the coins icon; every other currency shows gems and is checked against
			// the gem balance.
			buyUnitIcon.spriteName = buyCurrency == BuyUnit.Coins ? "icon_coins" : "icon_gems";
			buyUnitIcon.MakePixelPerfect();

			float cash = buyCurrency == BuyUnit.Coins ? Manager.UserProfileManager.GetSelectedProfile().Coins : Manager.UserProfileManager.GetSelectedProfile().Gems;
			
			// float.Parse throws if the price text is not numeric; a price of 150 with 100 coins
			// turns the price red.
			if(cash < float.Parse(infoLabels[(int)InfoLabel.Price].text))
			{
				warningIcon.enabled = false;
				infoLabels[(int)InfoLabel.Price].color = Color.red;
			}
			else
			{
				warningIcon.enabled = false;
			}
			
			HideUselessInfo();			
		}
		
		private void SetupAttackText(InfoLabel labelIndex, Definition def, int level)
		{
			// Level numbers are 1-based and clamped, so level 1 and level 0 both read
			// LevelArray[0].
			ObjectLevelDefinition curLevelDef = (ObjectLevelDefinition)def.LevelArray[Mathf.Max(level-1, 0)];
			
			if(this.config is SpecialAttackConfiguration)
			{
				float pureDamage = 0f;
				// Sums damage times hit count over each damage key present, with the hit count
				// read from the definition itself; 10 x 3 plus 5 x 2 gives 40.
				for(int i = 0; i < Manager.SpConfig.KEY_ATTACK_DAMAGE.Length; i++)
				{
					if(curLevelDef.HasAttribute(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]))
					pureDamage += float.Parse(curLevelDef.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i])) * float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i]));

				}
				infoLabels[(int)labelIndex].text = pureDamage.ToString();
			}
			else if(curLevelDef.HasAttribute("attackDamage"))
			{
				// Otherwise the first present of attackDamage, rangeAtkDamage, rangeHeal and
				// damage is shown.
				infoLabels[(int)labelIndex].text = curLevelDef.GetAttributeValue("attackDamage");
			}
			else if(curLevelDef.HasAttribute("rangeAtkDamage"))
			{
				infoLabels[(int)labelIndex].text = curLevelDef.GetAttributeValue("rangeAtkDamage");
			}
			else if(curLevelDef.HasAttribute("rangeHeal"))
			{
				// A heal value also switches both attack icons to the heal icon.
				atkIcon.spriteName = "icon_heal";
				nextAtkIcon.spriteName = atkIcon.spriteName;
				infoLabels[(int)labelIndex].text = curLevelDef.GetAttributeValue("rangeHeal");
			}
			else if(curLevelDef.HasAttribute("damage"))
			{
				infoLabels[(int)labelIndex].text = curLevelDef.GetAttributeValue("damage");
			}				
			else
			{ 
				// Neither row can be filled, so both attack rows are hidden and noneAtt tells
				// HideUselessInfo.
				infoTransform[(int)InfoTransfom.CurrentAtk].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextAtk].gameObject.SetActive(false);
				
				noneAtt = true;
			}
		}
		
		private void HideUselessInfo()
		{
			// Only HP rows remain, so they move to local zero in place of the attack rows.
			if(noneAtt && !noneHP)
			{
				infoTransform[(int)InfoTransfom.CurrentAtk].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextAtk].gameObject.SetActive(false);
				
				infoTransform[(int)InfoTransfom.CurrentHP].localPosition = Vector3.zero;
				infoTransform[(int)InfoTransfom.NextHP].localPosition = Vector3.zero;
			}
			
			if(!noneAtt && noneHP)
			{ 
				infoTransform[(int)InfoTransfom.CurrentHP].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextHP].gameObject.SetActive(false);
				
				infoTransform[(int)InfoTransfom.CurrentAtk].localPosition = Vector3.zero;
				infoTransform[(int)InfoTransfom.NextAtk].localPosition = Vector3.zero;
			}
			
			// With neither stat, every row is hidden and the level panel's y is reset to 0.
			if(noneAtt && noneHP)
			{
				Vector3 panelPos = levelPanel.transform.localPosition;
				panelPos.y = 0f;
				levelPanel.transform.localPosition = panelPos;
				
				infoTransform[(int)InfoTransfom.CurrentHP].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextHP].gameObject.SetActive(false);
				
				infoTransform[(int)InfoTransfom.CurrentAtk].gameObject.SetActive(false);
				infoTransform[(int)InfoTransfom.NextAtk].gameObject.SetActive(false);
			}
			
			if(isItem)
			{
				// Items keep the quantity display and never show the level panel, even if an
				// earlier branch enabled it.
				levelPanel.enabled = false;
			}
		}
}
