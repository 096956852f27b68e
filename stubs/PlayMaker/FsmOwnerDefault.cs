// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmOwnerDefault: an action's target, the FSM's own object or a given one.
namespace HutongGames.PlayMaker
{
	public class FsmOwnerDefault
	{
		/// <summary>Null for the FSM's own object.</summary>
		internal FsmGameObject target;
	}
}
