/*
 * Copies the configured animation name into the character's LastAnimationName once, when the state
 * is entered.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Check if a character need move and send an event.")]
	public class LogAnimation : FsmStateAction
	{
        [RequiredField]
        [CheckForComponent(typeof(Character))]
        [Tooltip("Character to check.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("The name of the animation to log in uni.")]
        [UIHint(UIHint.Animation)]
        public FsmString animName;
        
        private Character character;

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            character = go.GetComponent<Character>();
            if (character != null) {
                // Does nothing if the object has no Character, so LastAnimationName keeps its
                // previous value.
                character.LastAnimationName = animName.Value;
            }
        }
    }
}
