using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stronger blow that the unit's combo brings: it is needed once the unit's hits since its last power or mighty
/// attack reach the threshold and it is ready. It strikes the nearest unit of the other side within reach and spends
/// the combo; the unit's state machine strikes by playing Power.
/// </summary>
public class PowerAttack : AttackAction
{
	[SerializeField]
	private int comboThreshold = 3;

	public bool NeedToUse
	{
		get { return CanAttack && UnitCombo >= comboThreshold; }
	}

	private void Power()
	{
		List<Unit> targets = Targets;
		if (targets.Count > 0)
		{
			Strike(targets[0]);
			SpendUnitCombo();
		}
	}
}
