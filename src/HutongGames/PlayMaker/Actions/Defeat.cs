/*
 * On entry, switches the target's sprite to its Idle clip unless Die is already playing, and sets
 * the position of the Colliders/Body child. Each step is optional: a missing animation component
 * or a missing child transform just skips that step.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip(" on a Game Object.")]
	public class Defeat : FsmStateAction
	{
		[CheckForComponent(typeof(Character))]
        [RequiredField]
        public FsmOwnerDefault gameObject;
		
        public override void Reset()
        {
			gameObject = null;
        }
        
		public override void OnEnter()
        {
			GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);

            if(selfGameObject != null)
            {
                exSpriteAnimation animation = selfGameObject.GetComponent<exSpriteAnimation>();
                if(animation != null)
                {
                    // Checking for Die first keeps a playing death clip from being replaced by
                    // Idle.
                    if(animation.IsPlaying("Die") == false)
                    {
                        animation.Play("Idle");
                    }
                }

                Transform tr = selfGameObject.transform;
                Transform colliders = tr.Find("Colliders");
                if(colliders != null)
                {
                    Transform body = colliders.Find("Body");
                    if(body != null)
                    {
                        // Moves only the Body transform's world position and leaves the root
                        // object and the other children where they are.
                        body.position = new Vector3(32767f, 32767f, 32767f);
                    }
                }
            }
		}
    }
}
