//---------------------------------------------------
// Custom actions for DramaDirector.
//---------------------------------------------------

using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Level)]
	[Tooltip("Check if a character can attack and send an event.")]
	public class OnExitDebug : FsmStateAction
	{
		public FsmEvent sendEvent;

		/// <summary>
		/// Sends the event as the state is left, not on entry.
		/// </summary>
		public override void OnExit()
		{
			Fsm.Event(sendEvent);
			Debug.Log("OnExitDebug OnExit");
		}
	}
}
