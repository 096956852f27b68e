/*
 * Triggers knockback on the target's Character component once when the state is entered, and keeps
 * that component in a field. The action sends no events and never calls Finish itself.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Accumulate combo of melee attack.")]
	public class Knockback : FsmStateAction
	{
		[RequiredField]
        [Tooltip("Character to cool down.")]
		[CheckForComponent(typeof(Character))]
		public FsmOwnerDefault gameObject;
		
        private Character character;
        private EnvManager envManager;

		public override void Reset()
		{
			gameObject = null;
		}

		public override void OnEnter()
		{
			GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            // There is no null check, so the target must have a Character, as the
            // CheckForComponent attribute on the field expects. Otherwise the next line throws.
            character = selfGameObject.GetComponent<Character>();
            character.Knockback();
        }

        private void BoundInMap()
        {
            if (character != null)
            {
                if (character.UnitOwner == UnitOwner.Player)
                {
                    envManager.BoundInMap(character.UnitTransform.parent.gameObject, 300f, 0f);
                }
                else
                {
                    envManager.BoundInMap(character.UnitTransform.parent.gameObject, 0f, 300f);
                }
            }
        }

        public override void OnFixedUpdate()
        {
        }
    }
}
