// Stand-in for PlayMaker's HutongGames.PlayMaker.NamedVariable: the base of the FSM variables, whose Value the graph loader and a clone read and write.
namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		internal object RawValue
		{
			get { return GetType().GetField("Value").GetValue(this); }
			set { GetType().GetField("Value").SetValue(this, value); }
		}
	}
}
