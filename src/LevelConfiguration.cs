/// <summary>
/// The levels of Resources/Config/Level.xml, one object a global level number ("1", "2", ...).
/// </summary>
public class LevelConfiguration : Configuration
{
	public LevelConfiguration() : base(ConfigType.Level)
	{
	}

	/// <summary>
	/// The level's own object: its attributes are the level settings (defaultMP, award, awardGems, ...).
	/// </summary>
	public Definition GetLevelSetting(int level)
	{
		return GetDefinitionByInternalKey(level.ToString());
	}

	/// <summary>
	/// A fresh walk of the level's waves.
	/// </summary>
	public LevelDefinition GetLevel(int level)
	{
		return new LevelDefinition(GetLevelSetting(level));
	}
}
