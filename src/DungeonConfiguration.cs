/// <summary>
/// The dungeons of Resources/Config/Dungeon.xml, numbered by their id. Each holds a "levelConfig" child that maps
/// its stages "1".."N" to global level numbers and a "pointPositions" child that places them on the map ("x,y").
/// </summary>
public class DungeonConfiguration : Configuration
{
	public DungeonConfiguration() : base(ConfigType.Dungeon)
	{
	}

	public int GetTotalDungeons()
	{
		return GetTotalChildren();
	}

	public Definition getDungeonSetting(int dungeonId)
	{
		foreach (Definition def in definitions)
		{
			if (def.Id == dungeonId)
			{
				return def;
			}
		}
		return null;
	}

	/// <summary>
	/// The global level of a dungeon's stage. A stage past the dungeon's last counts on from the last one's
	/// level, so the stage after a cleared dungeon is the level that follows it.
	/// </summary>
	public int GetStageLevel(int dungeon, int stage)
	{
		Definition levelConfig = (Definition)getDungeonSetting(dungeon).ChildObjectMap["levelConfig"];
		int lastStage = levelConfig.AttributeMap.Count;
		if (stage > lastStage)
		{
			return int.Parse(levelConfig.GetAttributeValue(lastStage.ToString())) + stage - lastStage;
		}
		return int.Parse(levelConfig.GetAttributeValue(stage.ToString()));
	}

	public Definition GetStagePointDefinition(int dungeonId)
	{
		return (Definition)getDungeonSetting(dungeonId).ChildObjectMap["pointPositions"];
	}
}
