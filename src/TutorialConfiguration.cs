/// <summary>
/// The tutor dialog steps of Resources/Config/Tutorial.xml.
/// </summary>
public class TutorialConfiguration : Configuration
{
	public TutorialConfiguration() : base(ConfigType.Tutorial)
	{
	}
}
