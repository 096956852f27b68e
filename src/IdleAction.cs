using UnityEngine;

/// <summary>
/// A unit that stands its ground: it has a target while a unit of the other side is within its sight, and then the
/// unit waits instead of walking on.
/// </summary>
public class IdleAction : Action
{
	[SerializeField]
	private float sight = 400f;

	public bool HasTarget
	{
		get { return OpponentsInRange(sight).Count > 0; }
	}
}
