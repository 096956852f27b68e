/*
 * Makes one combo call on the MeleeAttack component of the chosen object when the state is
 * entered, and then does nothing more.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Accumulate combo of melee attack.")]
	public class AccumulateMeleeCombo : FsmStateAction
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
            MeleeAttack melee = selfGameObject.GetComponent<MeleeAttack>();
            // An object without a MeleeAttack is skipped with no error, but the owner lookup
            // itself is not null-checked.
            if (melee!= null)
            {
                melee.AccumulateCombo();
            }
        }
    }
}
