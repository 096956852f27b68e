/*
 * Sends sendEvent once a character's moving state differs from yesOrNo, checking on entry and then
 * every frame until it fires and finishes. Example: with yesOrNo true it fires once MoveDirection
 * is anything but None; with yesOrNo false it fires once MoveDirection is None.
 */
using UnityEngine;
using Spine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Check if a character need move and send an event.")]
	public class CheckNeedMove : FsmStateAction
	{
        [RequiredField]
        [CheckForComponent(typeof(Character))]
        [Tooltip("Character to check.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Need or not?")]
        public FsmBool yesOrNo;

        [Tooltip("Event to send.")]
        public FsmEvent sendEvent;

        private Character character;
        private SkeletonAnimation charAniamtion;

        public override void Reset()
        {
            gameObject = null;
            yesOrNo = null;
            sendEvent = null;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            character = go.GetComponent<Character>();
            DoCheckNeedMove();
        }

        public override void OnUpdate()
        {
        	DoCheckNeedMove();
        }

        private void DoCheckNeedMove()
        {
            // With no Character component the check never passes, so the action stays active
            // without finishing.
            if (character != null)
            {
                if ((character.MoveDirection == Character.Direction.None) != yesOrNo.Value)
                {
                	// When yesOrNo is true, a character playing Knockdown is held back; when it is
                	// false, the animation is not checked.
                	if (!character.CharAnimation.animationName.Equals("Knockdown") ||
                		!yesOrNo.Value)
                	{
		                Fsm.Event(sendEvent);
		                Finish();
		            }
                }
            }
        }
    }
}
