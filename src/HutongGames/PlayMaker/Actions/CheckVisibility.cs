/*
 * Sends visibleEvent or invisibleEvent once on entry, depending on whether the target's renderer
 * is enabled. The Character requirement on the field is only an attribute, since the code reads
 * just the renderer property. A missing target, an object with no renderer, or an unset event
 * leads to no event at all.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameLogic)]
    [Tooltip(" on a Game Object.")]
    public class CheckVisibility : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Character to cool down.")]
        [CheckForComponent(typeof(Character))]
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

            if(selfGameObject != null && selfGameObject.renderer != null)
            {
                // Only the enabled flag counts, so a renderer that is enabled but off camera still
                // sends visibleEvent.
                if(selfGameObject.renderer.enabled == true)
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
