/*
 * Waits a random time between minTime and maxTime, then sends sendEvent. OnEnter draws the delay
 * with Random.Range, and OnUpdate subtracts each frame's deltaTime until the remaining time
 * reaches zero.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Just go to hell.")]
    public class CountdownAction : FsmStateAction
	{
        [HasFloatSlider(0f, 10f)]
        public FsmFloat minTime;

        [HasFloatSlider(0f, 10f)]
        public FsmFloat maxTime;

        [RequiredField]
        public FsmEvent sendEvent;

        private float remainingTime;

        public override void Reset()
        {
            minTime = 0f;
            maxTime = 0f;
            sendEvent = null;

            remainingTime = 0f;
        }

        public override void OnEnter()
        {
            // A reversed range ends the action at once with no event. Equal bounds give a fixed
            // delay.
            if(minTime.Value > maxTime.Value)
            {
                Finish();
                return;
            }
            // For example, min 1 and max 3 may draw 2.0, and at 60 frames per second about 120
            // updates pass before the event.
            remainingTime = Random.Range(minTime.Value, maxTime.Value);
        }

        public override void OnUpdate()
        {
            remainingTime -= Time.deltaTime;

            // A draw of zero fires on the first update, not in OnEnter.
            if(remainingTime <= 0)
            {
                if(sendEvent != null)
                {
                    Fsm.Event(sendEvent);
                }
            }
        }
	}
}
