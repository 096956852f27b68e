/*
 * Advances the mighty attack's cooldown on every physics step while this state is active. The
 * action never finishes by itself, so the cooldown runs until the state machine leaves the state.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip(" on a Game Object.")]
	public class CoolDownMightyAttack : FsmStateAction
	{
        [RequiredField]
        [CheckForComponent(typeof(Character))]
        [Tooltip("Character to cool down.")]
        public FsmOwnerDefault gameObject;
        
        private MightyAttack mightyAttack;

        public override void Reset()
        {
            gameObject = null;
        }

        public override void Awake() 
        {
        	Fsm.HandleFixedUpdate = true;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            mightyAttack = go.GetComponent<MightyAttack>();
        }

        public override void OnFixedUpdate()
        {
        	if (mightyAttack != null)
            {
                // Inside a fixed-update callback, Time.deltaTime gives the fixed step, so the
                // cooldown runs in physics time.
                mightyAttack.CoolDown(Time.deltaTime);
            }
        }
    }
}
