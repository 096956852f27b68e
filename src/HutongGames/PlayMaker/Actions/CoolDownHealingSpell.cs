/*
 * Advances the healing spell's cooldown on every physics step while this state is active. The
 * action never finishes by itself, so the cooldown runs until the state machine leaves the state.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip(" on a Game Object.")]
	public class CoolDownHealingSpell : FsmStateAction
	{
        [RequiredField]
        [CheckForComponent(typeof(Character))]
        [Tooltip("Character to cool down.")]
        public FsmOwnerDefault gameObject;

        private HealingSpell healingSpell;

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
            healingSpell = go.GetComponent<HealingSpell>();
        }

        public override void OnFixedUpdate()
        {
        	if (healingSpell != null)
            {
                // Inside a fixed-update callback, Time.deltaTime gives the fixed step, so the
                // cooldown runs in physics time.
                healingSpell.CoolDown(Time.deltaTime);
            }
        }
    }
}
