/*
 * Base for ammo aimed at a fixed point; targetPosition must be set before the subclass fires.
 */
using UnityEngine;

public abstract class TargetedAmmo : Ammo
{
	public Vector2 targetPosition;
}
