using System.Collections.Generic;

/// <summary>
/// The achievements of the map's progress: clearing a stage earns those that name it. An achievement is earned once:
/// it is kept in the save and reported to the SDK as a completed action.
/// </summary>
public class AchievementManager
{
	private AchievementConfiguration config = new AchievementConfiguration();

	public void ProcessMapAchievemnt()
	{
		UserProfileManager profileManager = Manager.UserProfileManager;
		UserProfile profile = profileManager.GetSelectedProfile();
		List<string> earned = profileManager.loadAchievementList();
		foreach (Definition achievement in config.GetAchievementList())
		{
			int stage = int.Parse(achievement.GetAttributeValue("stage"));
			if (!earned.Contains(achievement.Key) && profile.GetLastStage(int.Parse(achievement.GetAttributeValue("dungeon"))) > stage)
			{
				earned.Add(achievement.Key);
				Manager.M2Wrapper.CompleteAction(achievement.Key);
			}
		}
		profileManager.SaveAchievement(earned);
	}
}
