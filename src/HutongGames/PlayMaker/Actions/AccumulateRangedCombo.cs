/*
 * Works like the melee combo action but on the RangedAttack component, with one AccumulateCombo
 * call each time the state is entered.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Accumulate combo of melee attack.")]
	public class AccumulateRangedCombo : FsmStateAction
	{
		[RequiredField]
        [Tooltip("Character to cool down.")]
		public FsmOwnerDefault gameObject;
		
		public override void Reset()
		{
			gameObject = null;
		}

		public override void OnEnter()
		{
			GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            RangedAttack ranged = selfGameObject.GetComponent<RangedAttack>();
            // A missing RangedAttack means no call. The action sends no event and never calls
            // Finish.
            if (ranged!= null)
            {
                ranged.AccumulateCombo();
            }
        }
    }
}
