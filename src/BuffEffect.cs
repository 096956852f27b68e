/*
 * Ends a buff effect by sending the FINISH_EFFECT event to its PlayMaker FSM.
 */
using UnityEngine;

public class BuffEffect : MonoBehaviour 
{
	const string FINISH_EFFECT_EVENT_NAME = "FINISH_EFFECT";

    #region UnityEditor Parameters
    [SerializeField] PlayMakerFSM fsm;
    #endregion
	
    public void Finish()
    {
		fsm.SendEvent(FINISH_EFFECT_EVENT_NAME);
    }
}
