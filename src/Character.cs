using UnityEngine;

/// <summary>
/// A fighting unit: its Spine animation, and the freeze that holds it still, as the enemy preview does.
/// </summary>
public class Character : MonoBehaviour
{
	public SkeletonAnimation CharAnimation
	{
		get { return GetComponent<SkeletonAnimation>(); }
	}

	/// <summary>
	/// The unit's state machine moves it and picks its attacks; a frozen unit's is stopped.
	/// </summary>
	public void TriggerFreezeUnit(bool freeze)
	{
		GetComponent<PlayMakerFSM>().enabled = !freeze;
	}
}
