/*
 * Waits until the object's SummoningSpell reports ReachedMarker, then sends summoningEvent and
 * finishes. OnEnter caches the component and checks at once, so a marker that is already reached
 * fires without waiting for a physics step. After that, each fixed update repeats the same check.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Check if a character can attack and send an event.")]
	public class CheckMarker : FsmStateAction
	{
		[RequiredField]
        [CheckForComponent(typeof(SummoningSpell))]
        public FsmOwnerDefault gameObject;
        public FsmEvent summoningEvent;

        /// <summary>
        /// Set in OnEnter before the first check, and DoCheckMarker reads it directly.
        /// </summary>
        private SummoningSpell summoningSpell;

        public override void Reset()
        {
            gameObject = null;
   	        summoningEvent = null;
        }

        public override void Awake()
        {
            // Without this, OnFixedUpdate is not called and the marker is checked only once, in
            // OnEnter.
            Fsm.HandleFixedUpdate = true;
        }

        public override void OnEnter()
        {
            GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            summoningSpell = selfGameObject.GetComponent<SummoningSpell>();

            DoCheckMarker();
        }

        public override void OnFixedUpdate()
        {
            DoCheckMarker();
        }

        private void DoCheckMarker()
        {

            // Calling Finish after the event stops further polling, so the event goes out once per
            // state entry.
            if (summoningSpell.ReachedMarker)
            {
                Fsm.Event(summoningEvent);
                Finish();
            }
        }
    }
}
