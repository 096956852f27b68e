using System.Collections.Generic;

/// <summary>
/// The achievements of Resources/Config/Achievement.xml: each names the dungeon and the stage whose clear earns it.
/// </summary>
public class AchievementConfiguration : Configuration
{
	public AchievementConfiguration() : base(ConfigType.Achievement)
	{
	}

	public List<Definition> GetAchievementList()
	{
		return new List<Definition>(definitions);
	}
}
