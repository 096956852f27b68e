/*
 * Plays the special attack animation named by the pool's pending number once, then watches it
 * every frame. When the animation completes, it clears the pending number and sends
 * SPECIAL_ATTACK_FINISHED. The state change comes from that event, not from Finish.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Plays an Sprite Animation on a Game Object.")]
	public class DoSpecialAttack : FsmStateAction
	{
		const string FINISH_EVENT = "SPECIAL_ATTACK_FINISHED";
		const string ANIMATION_NAME_PREFIX = "SP";
        [CheckForComponent(typeof(SkeletonAnimation))]
        [CheckForComponent(typeof(SpecialAttackPool))]
        [Tooltip("Game Object to play the animation on.")]
        [RequiredField]
        public FsmOwnerDefault gameObject;

        private SpecialAttackPool specialAttackPool;
        private SkeletonAnimation animation;
        private string animName;
        public override void Reset()
        {
            gameObject = null;
            specialAttackPool = null;
        }

        public override void OnEnter()
        {
            DoPlayAnimation();
        }


        private void DoPlayAnimation()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if(go == null) {
            	Finish();
                return;
            }
            specialAttackPool = go.GetComponent<SpecialAttackPool>();
            // Example: a pending value of 3 gives "SP03", and 12 gives "SP12".
            animName = ANIMATION_NAME_PREFIX + specialAttackPool.pendingSpecialAttack.ToString("00");
            animation = go.GetComponent<SkeletonAnimation>();
            if (animation == null) {
            	LogWarning("Missing animation component!");
                Finish();
                return;
            }
            
            animation.animationName = animName;	
            animation.useAnimationName = true;
            animation.loop = false;
            // Played without looping, so the state can report completion in OnUpdate.
            animation.state.SetAnimation(animation.animationName, false);

			Character character = go.GetComponent<Character>();
            if (character != null) {
                // Records the name on the character so other code can tell which animation was
                // last started.
                character.LastAnimationName = animName;
            }
        }

        public override void OnUpdate () {
        	var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) {
                return;
            }

            if (animation == null) {
                return;
            }

            // The name check stops the event from firing if another action has switched this
            // skeleton to a different animation.
            if (animation.animationName == animName && !animation.loop && animation.state.IsComplete()) {
                // Reset to 0 before the event, so the same attack is not replayed on the next
                // entry.
                specialAttackPool.pendingSpecialAttack = 0;
                Fsm.Event(FINISH_EVENT);
            }
        }
    }
}
