// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmInt: an int variable, shared by every action field bound to it.
namespace HutongGames.PlayMaker
{
	public class FsmInt : NamedVariable
	{
		public int Value;
	}
}
