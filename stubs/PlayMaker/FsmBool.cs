// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmBool: a bool variable, shared by every action field bound to it.
namespace HutongGames.PlayMaker
{
	public class FsmBool : NamedVariable
	{
		public bool Value;

		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool { Value = value };
		}
	}
}
