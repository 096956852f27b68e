using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blow at the nearest unit of the other side within reach; the unit's state machine strikes by playing Melee.
/// </summary>
public class MeleeAttack : AttackAction
{
	private void Melee()
	{
		List<Unit> targets = Targets;
		if (targets.Count > 0)
		{
			Strike(targets[0]);
		}
	}
}
