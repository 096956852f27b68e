// Stand-in for PlayMaker's built-in SendMessage action: on entering its state it sends a message, by name, to the
// target object.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class SendMessage : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmString functionName;

		public override void OnEnter()
		{
			Fsm.GetOwnerDefaultTarget(gameObject).SendMessage(functionName.Value, SendMessageOptions.DontRequireReceiver);
			Finish();
		}
	}
}
