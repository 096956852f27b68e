/*
 * Branches the state machine once, on entry, on the Unit component's IsVisible flag: true sends
 * visibleEvent and false sends invisibleEvent. If the target object or its Unit is missing, or the
 * chosen event is unset, nothing is sent. The action never calls Finish and does not check again,
 * so later changes to IsVisible during the same state are not seen.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameLogic)]
    [Tooltip(" on a Game Object.")]
    public class CheckUnitVisibility : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Character to cool down.")]
        [CheckForComponent(typeof(Unit))]
        public FsmOwnerDefault gameObject;

        [Tooltip("Event to send when visible.")]
        public FsmEvent visibleEvent;
            
        [Tooltip("Event to send when invisible.")]
        public FsmEvent invisibleEvent;

        public override void Reset()
        {
            gameObject = null;
            visibleEvent = null;
            invisibleEvent = null;
        }

        public override void OnEnter()
        {
            GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);

            if(selfGameObject != null)
            {
                Unit c = selfGameObject.GetComponent<Unit>();
                if(c != null)
                {
                    // The Unit's own flag decides here, not the renderer state that
                    // CheckVisibility reads.
                    if(c.IsVisible == true)
                    {
                        if(visibleEvent != null)
                        {
                            Fsm.Event(visibleEvent);
                        }
                    }
                    else
                    {
                        if(invisibleEvent != null)
                        {
                            Fsm.Event(invisibleEvent);
                        }
                    }
                }
            }
        }
    }
}
