/*
 * Advances the MeleeAttack cooldown of the target by the elapsed time on every physics step while
 * the state is active. OnEnter looks up the component once. OnFixedUpdate then passes
 * Time.deltaTime, which Unity reports as the fixed step inside FixedUpdate.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip(" on a Game Object.")]
	public class CoolDownMeleeAttack : FsmStateAction
	{
		[RequiredField]
        [Tooltip("Character to cool down.")]
        [CheckForComponent(typeof(Character))]
		public FsmOwnerDefault gameObject;
		
        private MeleeAttack meleeAttack;

        public override void Reset()
		{
			gameObject = null;
		}

        public override void Awake()
        {
            // OnFixedUpdate runs only when the FSM handles fixed updates, so without this the
            // cooldown would never advance.
            Fsm.HandleFixedUpdate = true;
        }

		public override void OnEnter()
        {
			GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            meleeAttack = selfGameObject.GetComponent<MeleeAttack>();
        }

        public override void OnFixedUpdate()
        {
            // If the target has no MeleeAttack, each step does nothing.
            if (meleeAttack != null)
            {
                meleeAttack.CoolDown(Time.deltaTime);
            }
        }
    }
}
