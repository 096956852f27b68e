/*
 * Raises the configured sendEvent as soon as the state is entered, if one is set. Reset clears it,
 * so by default nothing is raised.
 */
using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Input)]
	[Tooltip("Control a character.")]
	public class InitGame : FsmStateAction
	{
		public FsmEvent sendEvent;

		public InitGame()
		{
		}

		public override void Reset()
		{
			sendEvent = null;
		}

		public override void OnEnter()
		{			
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
		}
	}
}
