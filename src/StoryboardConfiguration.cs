using System.Collections.Generic;

/// <summary>
/// The storyboard shots of Resources/Config/StoryBoard.xml, one object a shot id. A shot's actions are its level
/// entries, in order; its optional child "checking" is the player action it then waits for.
/// </summary>
public class StoryboardConfiguration : Configuration
{
	public StoryboardConfiguration() : base(ConfigType.StoryBoard)
	{
	}

	public Definition GetShotDefinition(int shotId)
	{
		return GetDefinitionByInternalKey(shotId.ToString());
	}

	public List<Definition> GetShotActionList(int shotId)
	{
		List<Definition> actions = new List<Definition>();
		foreach (Definition action in GetShotDefinition(shotId).LevelArray)
		{
			actions.Add(action);
		}
		return actions;
	}
}
