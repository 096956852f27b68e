// Stand-in for PlayMaker's HutongGames.PlayMaker.UIHint: the editor hints the actions name.
namespace HutongGames.PlayMaker
{
	public enum UIHint
	{
		Animation
	}
}
