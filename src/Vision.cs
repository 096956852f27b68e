using UnityEngine;

/// <summary>
/// What a unit sees around it: it has a target on its right while a unit of the other side stands within its sight
/// on that side.
/// </summary>
public class Vision : Action
{
	[SerializeField]
	private float sight = 400f;

	public bool HasRightTarget
	{
		get
		{
			foreach (Unit unit in OpponentsInRange(sight))
			{
				if (unit.UnitTransform.position.x > transform.position.x)
				{
					return true;
				}
			}
			return false;
		}
	}
}
