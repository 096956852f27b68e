// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmEvent: an event, known by its name.
namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		internal readonly string name;

		internal FsmEvent(string name)
		{
			this.name = name;
		}
	}
}
