// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmString: a string variable, shared by every action field bound to it.
namespace HutongGames.PlayMaker
{
	public class FsmString : NamedVariable
	{
		public string Value = "";
	}
}
