/*
 * Applies purchases to the selected user profile. Upgrade raises the level of a levelled object
 * after checking max level, unlock level and funds, then stores the new level in the profile and
 * in key-pair config. PurchaseItem buys a number of consumable items after checking their unlock
 * level against the stage level of the player's last stage. Both spend through Purchase, which
 * deducts the currency and stores the new total. IsLocked and NextUnlockLevel work out the
 * required stage level per purchase type, and AutoUnlock uses them to upgrade free objects for
 * nothing. Purchase and IsLocked use the cached userProfile, which Upgrade, PurchaseItem and
 * NextUnlockLevel refresh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Upgrade manager.
/// Control all the upgrade of the game
/// </summary>

public class UpgradeManager : MonoBehaviour {
	
	
	
	public enum UpgradeType {
		Unit,
		Skill,
		Item,
		Other
	}
	
	/// <summary>
	/// Icon tints per upgrade type, with RGB components given out of 255.
	/// </summary>
	public static Color COLOR_UNIT_ICON = new Color(193.0f / 255.0f, 24.0f / 255.0f, 54.0f / 255.0f);
	public static Color COLOR_SKILL_ICON = new Color(41.0f / 255.0f, 162.0f / 255.0f, 154.0f / 255.0f);
	public static Color COLOR_ITEM_ICON = new Color(41.0f / 255.0f, 97.0f / 255.0f, 162.0f / 255.0f);
	public static Color COLOR_OTHER_ICON = new Color(79.0f / 255.0f, 44.0f / 255.0f, 149.0f / 255.0f);

	private const string KEY_BUY_UNIT = "buyUnit";
	private const string KEY_UPGRADE_PRICE = "upgradePrice";
	private const string KEY_UNLOCK_LEVEL = "unlockLevel";
	private const string KEY_UNLOCK_PRICE = "unlockPrice";
	

	/// <summary>
	/// Cached in Awake and fetched again at the start of most public methods, so a profile switch
	/// is picked up there.
	/// </summary>
	private UserProfileManager 	userProfileMgr;
	private UserProfile			userProfile;

	// Use this for initialization
	public void Awake () {
		userProfileMgr = Manager.UserProfileManager;
		userProfile = userProfileMgr.GetSelectedProfile();
	}
	
	public bool Upgrade(PurchaseType purType, Configuration config, string key) {		
		if(config == null) {
			Debug.Log("Config can not be null");
			return false;
		}	
		
		userProfile = userProfileMgr.GetSelectedProfile();
		Definition objDef			= config.GetDefinitionByInternalKey(key);
		ObjectLevelDefinition currentLevel	= userProfile.GetCurrectLevel(config, key);
		// A level of "-1" marks an object that is not yet owned and parses to -1.
		int currlvNum 				= int.Parse(currentLevel.LevelNum);
		// Max is reached when the level number is not below the level count, for example 5 levels
		// and current level 5. It is also reached when an owned level's upgradePrice is "Max".
		if(objDef.LevelArray.Count <= currlvNum || 
			(currentLevel.LevelNum != "-1" && currentLevel.GetAttributeValue(KEY_UPGRADE_PRICE).Equals("Max"))) {
			Debug.Log("reach max level");
			return false;
		}
		
		// An unowned object costs its definition's unlockPrice in its buyUnit. An owned one costs
		// its current level's upgradePrice, so level 2 with upgradePrice "300" costs 300.
		string buyUnitDef 			= objDef.AttributeMap[KEY_BUY_UNIT] == null ? "0" : objDef.AttributeMap[KEY_BUY_UNIT].ToString();
		int buyAmount 				= objDef.AttributeMap[KEY_UNLOCK_PRICE] == null ? 0 : int.Parse(objDef.AttributeMap[KEY_UNLOCK_PRICE].ToString());
		
		//get price
		if(currlvNum != -1) {
			buyUnitDef = currentLevel.GetAttributeValue(KEY_BUY_UNIT);
			buyAmount = int.Parse(currentLevel.GetAttributeValue(KEY_UPGRADE_PRICE));
		}
		
		// The lock check runs after the price is read but before any currency is compared.
		if(IsLocked(purType, objDef)) {
			Debug.Log("level locked");
			return false;
		}
	
		
		BuyUnit bUnit = (BuyUnit) System.Enum.Parse(typeof(BuyUnit), buyUnitDef);
		int currency = (bUnit == BuyUnit.Coins) ? userProfile.Coins : userProfile.Gems;
		if(currency >= buyAmount) {
			//get the next level
			currlvNum = currlvNum == -1 ? 1 : currlvNum + 1;
			ObjectLevelDefinition nextLvDef = config.GetSpecificLevel(key, currlvNum);

			//update profile
			if(purType == PurchaseType.Hero) {
				userProfile.HeroLevel = currlvNum;
			}
			else if(purType == PurchaseType.AutoHero) {
				userProfile.AllAutoHeroLevel[key] = nextLvDef;
			}
			else if(purType == PurchaseType.Unit) {
				userProfile.AllArmyLevel[key] = nextLvDef;
			}
			else if(purType == PurchaseType.SpecialSkill) {
				userProfile.SPLevel[key] = nextLvDef;
			}
			else if(purType == PurchaseType.Support) {
				userProfile.AllSupportLevel[key] = nextLvDef;
				// After any support upgrade, the derived MP level and both slot limits are
				// re-read. The keys mpGeneratorLevel, SPSlotLimit and summonSlotLimit must exist
				// in AllSupportLevel or the indexer throws.
				userProfile.MPLevel = int.Parse(userProfile.AllSupportLevel["mpGeneratorLevel"].LevelNum);
				userProfile.SpSlotLimit = int.Parse(userProfile.AllSupportLevel["SPSlotLimit"].GetAttributeValue("size"));
				userProfile.SummonLimit = int.Parse(userProfile.AllSupportLevel["summonSlotLimit"].GetAttributeValue("size"));
			}
			
			// Currency is deducted after the profile is updated, and the level is stored under
			// "<selected hero>_<key>".
			Purchase(bUnit, buyAmount);
			userProfileMgr.AddKeyPairConfig(userProfileMgr.GetSelectedHero() + "_" + key, currlvNum.ToString());
			return true;
		}
		
		Debug.Log("not enough " + bUnit);
		return false;
	}
	
	// item that only can buy
	public bool PurchaseItem(string key) {
		return PurchaseItem(key, 1);
	}
	
	/// <summary>
	/// The price scales with amount: a price of 50 with amount 3 needs 150.
	/// </summary>
	public bool PurchaseItem(string key, int amount) {
		userProfile					= userProfileMgr.GetSelectedProfile();
		Definition objDef			= Manager.ItemConfig.GetDefinitionByInternalKey(key);
		object attributeValue					= objDef.AttributeMap[KEY_UNLOCK_LEVEL];
		int unlockLevel 			= attributeValue == null ? 0 : int.Parse(attributeValue.ToString());
		
		//check the unlockLevel
		int lastDungeonIndex 		= userProfile.GetLastDungeon();
		int lastStageIndex			= userProfile.GetLastStage(lastDungeonIndex);
		int currentLevel			= Manager.DungeonConfig.GetStageLevel(lastDungeonIndex, lastStageIndex);
		
		if(unlockLevel > currentLevel) {
			Debug.Log("level locked");
			return false;
		}
		
		//determine currency
		attributeValue 						= objDef.AttributeMap[KEY_BUY_UNIT];
		string buyUnitDef 			= attributeValue == null ? "0" : attributeValue.ToString();
		BuyUnit bUnit 				= (BuyUnit) System.Enum.Parse(typeof(BuyUnit), buyUnitDef);
		
		//determine price
		attributeValue							= objDef.AttributeMap[KEY_UPGRADE_PRICE];
		int buyAmount 				= attributeValue == null ? 0 : int.Parse(attributeValue.ToString());
		
		int currency 				= (bUnit == BuyUnit.Coins) ? userProfile.Coins : userProfile.Gems;
		if(currency >= buyAmount*amount) {
			//purchase
			Purchase(bUnit, buyAmount*amount);
			
			//add count
			string itemQty = userProfileMgr.GetSelectedHero() + "_" + key + "_ItemQty";
			// The stored count must already be an integer string, because int.Parse throws
			// otherwise.
			int count = int.Parse(userProfileMgr.GetKeyPairConfig(itemQty));
			count += amount;
			userProfileMgr.AddKeyPairConfig(itemQty, count.ToString());
			
			//update profile value
			attributeValue 						= objDef.AttributeMap["itemType"];
			string iType 				= attributeValue == null ? "0" : attributeValue.ToString();
			ItemType iT 				= (ItemType) System.Enum.Parse(typeof(ItemType), iType);
			
			// Items typed BeforeGame go to BeforeGameItemQty and all others go to InGameItemQty.
			// The key must already exist, since += reads through the indexer.
			if(iT == ItemType.BeforeGame) {
				userProfile.BeforeGameItemQty[key] += amount;
			}
			else {
				userProfile.InGameItemQty[key] += amount;
			}
			
			//Muneris log
			Muneris.LogEventParams(string.Format("[{0}] Purchase {1}", Manager.UserProfileManager.GetSelectedProfile().GameMode, PurchaseType.Item), new object[] {"ID", key, "Qty", count});
			
			return true;
		}
		
		Debug.Log("not enough " + bUnit + ", require " + buyAmount * amount);
		return false;
	}
	
	/// <summary>
	/// Subtracts without checking the balance, because callers check first. Returns the new balance
	/// of Coins or Gems and stores it under "CoinTotal" or "GemTotal". Any other unit changes
	/// nothing and returns 0.
	/// </summary>
	public int Purchase(BuyUnit buyUnit, int amount) {
		int buyUnitAmount = 0;
		if(buyUnit == BuyUnit.Coins) {
			userProfile.Coins -= amount;
			userProfileMgr.AddKeyPairConfig("CoinTotal", userProfile.Coins.ToString());
			buyUnitAmount = userProfile.Coins;
		}
		else if(buyUnit == BuyUnit.Gems) {
			userProfile.Gems -= amount;
			userProfileMgr.AddKeyPairConfig("GemTotal", userProfile.Gems.ToString());
			buyUnitAmount = userProfile.Gems;
		}
		return buyUnitAmount;
	}

	
	// check whether this object is locked
	public bool IsLocked(PurchaseType purType, Definition def) {
		// get dungeon by userprofile
		int lastDungeonIndex 		= userProfile.GetLastDungeon();
		int lastStageIndex			= userProfile.GetLastStage(lastDungeonIndex);
		int currentLevel			= Manager.DungeonConfig.GetStageLevel(lastDungeonIndex, lastStageIndex);
		
		// The check is strict: a required level of 5 is locked at level 4 and open at level 5.
		return NextUnlockLevel(purType, def) > currentLevel;
	}

	/// <summary>
	/// Returns the stage level needed for the next purchase. Hero reads the definition's level at
	/// HeroLevel - 1, since HeroLevel counts from 1. Base wraps its current level into the local
	/// dictionary. Item reads unlockLevel straight from the definition. The other types use the
	/// profile's level dictionary for that type. An unowned object (-1) takes the definition's
	/// unlockLevel, and an owned one takes its current level's unlockLevel, or 0 when that is
	/// absent.
	/// </summary>
	public int NextUnlockLevel(PurchaseType purType, Definition def) {
		string unlockLevel = "0";
		// find the level of the route
		 
		Dictionary<string, ObjectLevelDefinition> lvDict = new Dictionary<string, ObjectLevelDefinition>();
		userProfile = userProfileMgr.GetSelectedProfile();
		if(purType == PurchaseType.Hero) {
			lvDict.Add(def.Key, (ObjectLevelDefinition) def.LevelArray[userProfile.HeroLevel - 1]);
		}
		else if(purType == PurchaseType.Base) {
			lvDict.Add(def.Key, userProfile.GetCurrectLevel(Manager.EnvUnitConfig, def.Key));
		}
		// auto unlock when be hero
		else if(purType == PurchaseType.AutoHero) {
			// An AutoHero that is not owned takes its requirement from the selected hero's
			// "unlock<key>" attribute, or 0 when the hero has none.
			lvDict = userProfile.AllAutoHeroLevel;
			if(lvDict[def.Key].LevelNum.Equals("-1")) {
				string hero = Manager.UserProfileManager.GetSelectedHero();
				Definition heroDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(hero);
				string autoUnlockLevel = heroDef.GetAttributeValue("unlock" + def.Key);
				if(autoUnlockLevel != null) {
					return int.Parse(autoUnlockLevel);
				}
				return 0;
			}
		}
		else if(purType == PurchaseType.Unit) {
			lvDict = userProfile.AllArmyLevel;
		}
		else if(purType == PurchaseType.SpecialSkill) {
			lvDict = userProfile.SPLevel;
		}
		else if(purType == PurchaseType.Support) {
			lvDict = userProfile.AllSupportLevel;
		}
		// item's unlock level attribute is in definition
		else if(purType == PurchaseType.Item) {
			return int.Parse(def.GetAttributeValue(KEY_UNLOCK_LEVEL));
		}
		
		if(lvDict[def.Key].LevelNum.Equals("-1")) {
			unlockLevel = def.GetAttributeValue(KEY_UNLOCK_LEVEL);
		}
		else {
			unlockLevel = lvDict[def.Key].GetAttributeValue(KEY_UNLOCK_LEVEL) == null ? "0" : lvDict[def.Key].GetAttributeValue(KEY_UNLOCK_LEVEL);
		}
		return int.Parse(unlockLevel);
	}	
	
	/// <summary>
	/// Upgrades for free an object whose unlock level equals the player's current stage level
	/// exactly. The object must be at level 0 or below and have no unlockPrice or an unlockPrice of
	/// "0". Items never auto-unlock.
	/// </summary>
	public bool AutoUnlock(PurchaseType purType, Configuration config, Definition def) {
		if(purType == PurchaseType.Item) {
			return false;
		}
		
		// get dungeon by userprofile
		int lastDungeonIndex 		= userProfile.GetLastDungeon();
		int lastStageIndex			= userProfile.GetLastStage(lastDungeonIndex);
		int currentLevel			= Manager.DungeonConfig.GetStageLevel(lastDungeonIndex, lastStageIndex);
		
		// Equality rather than >= means this fires only while the player is at that exact level.
		// For example, a requirement of 3 triggers only at level 3.
		if(NextUnlockLevel(purType, def) != currentLevel) {
			return false;
		}
		
		if(int.Parse(userProfile.GetCurrectLevel(config, def.Key).LevelNum) > 0) {
			return false;
		}
		
		if(def.AttributeMap[KEY_UNLOCK_PRICE] == null) {
			// Upgrade charges the definition's unlockPrice, which is missing or 0 here, so no
			// currency is spent.
			return Upgrade(purType, config, def.Key);
		}
		else if(def.GetAttributeValue(KEY_UNLOCK_PRICE) == "0") {
			return Upgrade(purType, config, def.Key);
		}
		return false;
	}
}
