using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hero's save: progress, money, the levels of everything bought, the selected army, skills and items.
/// It is read from the UserProfileManager's store when built, and written back by SaveUserProfile; a hero with
/// no save gets the default profile first.
/// </summary>
public class UserProfile
{
	public const string KEY_CURRENT_STAGE = "CurrentStage";
	private const string KEY_GAME_ENDED = "GameEnded";
	private const string KEY_LAST_MAP_POINT = "LastMapPoint";

	private UserProfileManager mgr;
	private string heroKey;

	public GamePlayMode GameMode;
	public int CurrentDungeon;
	public int CurrentStage;
	public int Coins;
	public int Gems;
	public int HeroLevel;
	public int MPLevel;
	public int SpSlotLimit;
	public int SummonLimit;
	public int UnlockNotificationLevel;
	public int UnlockNotificationDungeon;

	public Dictionary<string, ObjectLevelDefinition> AllArmyLevel;
	public Dictionary<string, ObjectLevelDefinition> AllAutoHeroLevel;
	public Dictionary<string, ObjectLevelDefinition> SPLevel;
	public Dictionary<string, ObjectLevelDefinition> AllSupportLevel;
	public List<string> SelectedSP;
	public List<string> SelectedSummonArmy;
	public List<string> ActivatedItem;
	public Dictionary<string, int> InGameItemQty;
	public Dictionary<string, int> BeforeGameItemQty;

	public UserProfile(UserProfileManager mgr, string heroKey)
	{
		this.mgr = mgr;
		this.heroKey = heroKey;
		if (mgr.GetKeyPairConfig(heroKey + "_" + heroKey) == null)
		{
			mgr.RestoreDefaultProfile(heroKey);
		}
		ReloadUserProfile();
	}

	public string HeroKey
	{
		get { return heroKey; }
	}

	/// <summary>
	/// Set by the win of the last stage, cleared by the ending; kept in the store as soon as it is set.
	/// </summary>
	public bool IsGameEnded
	{
		get { return GetInt(Key(KEY_GAME_ENDED), 0) == 1; }
		set { mgr.AddKeyPairConfig(Key(KEY_GAME_ENDED), value ? "1" : "0"); }
	}

	/// <summary>
	/// The map's point count once its reveal has played; kept in the store as soon as it is set.
	/// </summary>
	public int LastMapPoint
	{
		get { return GetInt(Key(KEY_LAST_MAP_POINT), 0); }
		set { mgr.AddKeyPairConfig(Key(KEY_LAST_MAP_POINT), value.ToString()); }
	}

	private string Key(string name)
	{
		return heroKey + "_" + name;
	}

	private int GetInt(string key, int defaultValue)
	{
		string value = mgr.GetKeyPairConfig(key);
		return value == null ? defaultValue : int.Parse(value);
	}

	/// <summary>
	/// Reads everything again from the store.
	/// </summary>
	public void ReloadUserProfile()
	{
		CurrentDungeon = GetInt(Key(UserProfileManager.KEY_CURRENT_DUNGEON), 1);
		CurrentStage = GetInt(Key(KEY_CURRENT_STAGE), 1);
		Coins = GetInt(UserProfileManager.KEY_COIN_TOTAL, 0);
		Gems = GetInt(UserProfileManager.KEY_GEM_TOTAL, 0);
		HeroLevel = GetInt(Key(heroKey), 1);
		UnlockNotificationLevel = GetInt(Key(UserProfileManager.KEY_UNLOCK_NOTE_LEVEL), 0);
		UnlockNotificationDungeon = GetInt(Key(UserProfileManager.KEY_UNLOCK_NOTE_DUNGEON), 0);

		AllArmyLevel = LoadLevels(Manager.ArmyUnitConfig, Manager.ArmyUnitConfig.GetSummonableUnitList().ArrayToList());
		foreach (Definition env in Manager.EnvUnitConfig.EnvUnitList)
		{
			AllArmyLevel[env.Key] = GetCurrectLevel(Manager.EnvUnitConfig, env.Key);
		}
		AllAutoHeroLevel = LoadLevels(Manager.ArmyUnitConfig, Manager.ArmyUnitConfig.GetAutoHeroList().ArrayToList());
		SPLevel = LoadLevels(Manager.SpConfig, Manager.SpConfig.GetHeroSPList(heroKey));
		List<Definition> supports = new List<Definition>();
		foreach (string key in new string[] { UserProfileManager.KEY_MP_GENERATOR_LEVEL, UserProfileManager.KEY_SP_SLOT_LIMIT, UserProfileManager.KEY_SUMMON_SLOT_LIMIT, UserProfileManager.KEY_AUTO_HERO_SLOT_LIMIT })
		{
			Definition def = Manager.GameConfig.GetDefinitionByInternalKey(key);
			if (def != null)
			{
				supports.Add(def);
			}
		}
		AllSupportLevel = LoadLevels(Manager.GameConfig, supports);
		MPLevel = int.Parse(AllSupportLevel[UserProfileManager.KEY_MP_GENERATOR_LEVEL].LevelNum);
		SpSlotLimit = Size(UserProfileManager.KEY_SP_SLOT_LIMIT);
		SummonLimit = Size(UserProfileManager.KEY_SUMMON_SLOT_LIMIT);

		SelectedSP = mgr.GetListConfig(Key(UserProfileManager.KEY_SELECTED_SP));
		SelectedSummonArmy = mgr.GetListConfig(Key(UserProfileManager.KEY_SUMMON_KEY_LIST));
		ActivatedItem = mgr.GetListConfig(Key(UserProfileManager.KEY_USED_ITEM));

		ItemConfiguration items = Manager.ItemConfig;
		List<Definition> inGame = items.GetSharedInGameItemList().ArrayToList();
		inGame.AddRange(items.GetPVEInGameItemList().ArrayToList());
		inGame.AddRange(items.GetPVPInGameItemList().ArrayToList());
		InGameItemQty = LoadQuantities(inGame);
		BeforeGameItemQty = LoadQuantities(items.BeforeItemList.ArrayToList());
	}

	private int Size(string supportKey)
	{
		ObjectLevelDefinition level;
		if (!AllSupportLevel.TryGetValue(supportKey, out level) || level.GetAttributeValue("size") == null)
		{
			return 0;
		}
		return int.Parse(level.GetAttributeValue("size"));
	}

	private Dictionary<string, ObjectLevelDefinition> LoadLevels(Configuration config, List<Definition> defs)
	{
		Dictionary<string, ObjectLevelDefinition> levels = new Dictionary<string, ObjectLevelDefinition>();
		foreach (Definition def in defs)
		{
			levels[def.Key] = GetCurrectLevel(config, def.Key);
		}
		return levels;
	}

	private Dictionary<string, int> LoadQuantities(List<Definition> defs)
	{
		Dictionary<string, int> quantities = new Dictionary<string, int>();
		foreach (Definition def in defs)
		{
			quantities[def.Key] = GetInt(Key(def.Key + "_" + UserProfileManager.KEY_ITEM_QTY), 0);
		}
		return quantities;
	}

	/// <summary>
	/// The stored level of the object, or a "-1" level when it is not owned (items have no level).
	/// </summary>
	public ObjectLevelDefinition GetCurrectLevel(Configuration config, string key)
	{
		int level = GetInt(Key(key), -1);
		ObjectLevelDefinition levelDef = level > 0 ? config.GetSpecificLevel(key, level) : null;
		return levelDef ?? new ObjectLevelDefinition("-1");
	}

	/// <summary>
	/// Writes every field back to the store.
	/// </summary>
	public void SaveUserProfile()
	{
		mgr.AddKeyPairConfig(Key(UserProfileManager.KEY_CURRENT_DUNGEON), CurrentDungeon.ToString());
		mgr.AddKeyPairConfig(Key(KEY_CURRENT_STAGE), CurrentStage.ToString());
		mgr.AddKeyPairConfig(UserProfileManager.KEY_COIN_TOTAL, Coins.ToString());
		mgr.AddKeyPairConfig(UserProfileManager.KEY_GEM_TOTAL, Gems.ToString());
		mgr.AddKeyPairConfig(Key(heroKey), HeroLevel.ToString());
		mgr.AddKeyPairConfig(Key(UserProfileManager.KEY_UNLOCK_NOTE_LEVEL), UnlockNotificationLevel.ToString());
		mgr.AddKeyPairConfig(Key(UserProfileManager.KEY_UNLOCK_NOTE_DUNGEON), UnlockNotificationDungeon.ToString());
		foreach (Dictionary<string, ObjectLevelDefinition> levels in new[] { AllArmyLevel, AllAutoHeroLevel, SPLevel, AllSupportLevel })
		{
			foreach (KeyValuePair<string, ObjectLevelDefinition> pair in levels)
			{
				mgr.AddKeyPairConfig(Key(pair.Key), pair.Value.LevelNum);
			}
		}
		SaveList(UserProfileManager.KEY_SELECTED_SP, SelectedSP);
		SaveList(UserProfileManager.KEY_SUMMON_KEY_LIST, SelectedSummonArmy);
		SaveList(UserProfileManager.KEY_USED_ITEM, ActivatedItem);
		foreach (Dictionary<string, int> quantities in new[] { InGameItemQty, BeforeGameItemQty })
		{
			foreach (KeyValuePair<string, int> pair in quantities)
			{
				mgr.AddKeyPairConfig(Key(pair.Key + "_" + UserProfileManager.KEY_ITEM_QTY), pair.Value.ToString());
			}
		}
	}

	private void SaveList(string name, List<string> values)
	{
		mgr.ResetListConfig(Key(name));
		foreach (string value in values)
		{
			mgr.AddListConfig(Key(name), value);
		}
	}

	/// <summary>
	/// The furthest stage reached, stored as "dungeon,stage"; the last dungeon, once cleared, stands one past its last stage.
	/// </summary>
	private int[] Progress()
	{
		string value = mgr.GetKeyPairConfig(Key(UserProfileManager.KEY_LEVEL_PROGRESS));
		if (value == null)
		{
			return new int[] { 1, 1 };
		}
		string[] parts = value.Split(',');
		return new int[] { int.Parse(parts[0]), int.Parse(parts[1]) };
	}

	private int StageCount(int dungeon)
	{
		return ((Definition)Manager.DungeonConfig.getDungeonSetting(dungeon).ChildObjectMap["levelConfig"]).AttributeMap.Count;
	}

	public int GetLastDungeon()
	{
		return Progress()[0];
	}

	public int GetLastStage(int dungeon)
	{
		int[] progress = Progress();
		if (dungeon < progress[0])
		{
			return StageCount(dungeon) + 1;
		}
		return dungeon == progress[0] ? progress[1] : 0;
	}

	/// <summary>
	/// True when the stage being played was cleared before.
	/// </summary>
	public bool IsReplay()
	{
		return CurrentStage < GetLastStage(CurrentDungeon);
	}

	/// <summary>
	/// Records the clear of the current stage and moves on to the next one; clearing a dungeon's last stage opens
	/// the next dungeon's first, and clearing the last stage of the last dungeon ends the game.
	/// </summary>
	public void Advance()
	{
		int count = StageCount(CurrentDungeon);
		if (!IsReplay())
		{
			bool lastDungeon = CurrentDungeon == Manager.DungeonConfig.GetTotalDungeons();
			mgr.AddKeyPairConfig(Key(UserProfileManager.KEY_LEVEL_PROGRESS), CurrentStage == count && !lastDungeon ? (CurrentDungeon + 1) + ",1" : CurrentDungeon + "," + (CurrentStage + 1));
			if (CurrentStage == count && lastDungeon)
			{
				IsGameEnded = true;
			}
		}
		if (CurrentStage < count)
		{
			CurrentStage++;
		}
	}

	/// <summary>
	/// The first dungeon and any without a price are open; the others once bought.
	/// </summary>
	public bool IsDungeonUnlocked(int dungeonId)
	{
		return dungeonId == 1
			|| Manager.DungeonConfig.getDungeonSetting(dungeonId).GetAttributeValue("unlockPrice") == null
			|| mgr.GetListConfig(Key(UserProfileManager.KEY_DUNGEON_UNLOCK)).Contains(dungeonId.ToString());
	}
}
