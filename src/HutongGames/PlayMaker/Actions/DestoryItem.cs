/*
 * On entering the state, calls Item.DestroyItem on the target object's Item component, which that
 * object must carry as CheckForComponent requires. Reset clears the target.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Item")]
    [Tooltip("Destory Item")]
    public class DestoryItem : FsmStateAction
    {

        [RequiredField]
        [CheckForComponent(typeof(Item))]
        [Tooltip("Item that need to destory")]
        public FsmOwnerDefault gameObject;

        public DestoryItem()
        {
        }

        public override void Reset()
        {
            gameObject = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            Item item = go.GetComponent<Item>();
            item.DestroyItem();
        }
    }
}
