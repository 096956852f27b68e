// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmFloat: a float variable, shared by every action field bound to it.
namespace HutongGames.PlayMaker
{
	public class FsmFloat : NamedVariable
	{
		public float Value;

		public static implicit operator FsmFloat(float value)
		{
			return new FsmFloat { Value = value };
		}
	}
}
