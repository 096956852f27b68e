/// <summary>
/// The game's scenes. Each name is the scene's name as the engine loads it.
/// </summary>
public enum Scene
{
	Title,
	UserProfile,
	SelectionMenu,
	UpgradeMenu,
	Option,
	Lobby,
	PlayGame,
	Tutorial,
	OP_Hero1,
	OP_Hero2,
	OP_Hero3,
	Loading,
	Map,
	Ending
}
