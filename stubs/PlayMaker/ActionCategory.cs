// Stand-in for PlayMaker's HutongGames.PlayMaker.ActionCategory: the categories the actions name.
namespace HutongGames.PlayMaker
{
	public enum ActionCategory
	{
		GameLogic,
		Input,
		Level,
		Logic
	}
}
