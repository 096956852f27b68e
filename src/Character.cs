using UnityEngine;

/// <summary>
/// A unit that walks: where it wants to go, how fast, its defence, and its Spine animation on the same object, beside
/// its state machine; and the freeze that holds it still, as the enemy preview does.
/// </summary>
public class Character : Unit
{
	public enum Direction
	{
		None,
		Left,
		Right
	}

	/// <summary>
	/// Raised when this character is hit.
	/// </summary>
	public GameDelegate.VoidDelegate dealDamageDelegate;

	public Direction MoveDirection { get; set; }

	public float MoveSpeed { get; set; }

	public float Defense { get; set; }

	public SkeletonAnimation CharAnimation
	{
		get { return GetComponent<SkeletonAnimation>(); }
	}

	/// <summary>
	/// The unit's state machine moves it and picks its attacks; a frozen unit's is stopped.
	/// </summary>
	public void TriggerFreezeUnit(bool freeze)
	{
		Fsm.enabled = !freeze;
	}
}
