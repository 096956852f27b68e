/*
 * Calls GoToHell on the target's Unit component once when the state is entered. Neither the target
 * nor the component is checked, so both must exist.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Just go to hell.")]
    public class GoToHell : FsmStateAction
	{
		[RequiredField]
        [Tooltip("Character going to hell.")]
        [CheckForComponent(typeof(Unit))]
        public FsmOwnerDefault gameObject;

        public override void Reset()
		{
			gameObject = null;
		}

        public override void OnEnter()
        {
            GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            Unit unit = selfGameObject.GetComponent<Unit>();
            unit.GoToHell();
        }
    }
}
