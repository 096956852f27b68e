/*
 * Turns calls to its two trigger methods into C# events, raising each event only when something
 * has subscribed.
 */
using UnityEngine;

public class FSMEnentTransporter : MonoBehaviour
{
    public event GameDelegate.VoidDelegate onTrggerVoidEvent;
    public event GameDelegate.BoolDelegate onTrggerBoolEvent;
    public void trggerVoidEvent()
    {
        if (onTrggerVoidEvent != null)  onTrggerVoidEvent();
    }

    public void trggerBoolEvent(bool boolVal)
    {
        if(onTrggerBoolEvent != null)   onTrggerBoolEvent(boolVal);
    }
}
