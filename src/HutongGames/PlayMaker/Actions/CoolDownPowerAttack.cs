/*
 * Works like the melee cooldown action but for PowerAttack: the component is cached on entry, and
 * CoolDown receives the elapsed time on each physics step. For example, with a 0.02 s fixed step,
 * 50 steps pass one second to CoolDown in total.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameLogic)]
    [Tooltip(" on a Game Object.")]
	public class CoolDownPowerAttack : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Character to cool down.")]
		public FsmOwnerDefault gameObject;
		
		private PowerAttack powerAttack;
		
		public override void Reset()
		{
			gameObject = null;
		}
        
        public override void Awake()
        {
            // Required for OnFixedUpdate to be called at all.
            Fsm.HandleFixedUpdate = true;
        }

        public override void OnEnter()
        {
            GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            powerAttack = selfGameObject.GetComponent<PowerAttack>();
        }
		
		public override void OnFixedUpdate()
		{
			if(powerAttack != null)
			{
				powerAttack.CoolDown(Time.deltaTime);
			}
		}
	}
}
