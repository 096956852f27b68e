namespace GameConfigure
{
	/// <summary>
	/// The game-wide settings of Resources/Config/Game.xml: "game" (summon cool-down, replay award factors),
	/// "mpGeneratorLevel" and the slot limits, each with its levels.
	/// </summary>
	public class GameConfiguration : Configuration
	{
		public GameConfiguration() : base(ConfigType.Game)
		{
		}
	}
}
