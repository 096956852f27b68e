using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blow at every unit of the other side within reach, which the unit's combo brings as it brings the power attack,
/// with a higher threshold. It cannot reach air units: while CheckAirUnit is set it is not used. The unit's state
/// machine strikes by playing Mighty.
/// </summary>
public class MightyAttack : AttackAction
{
	[SerializeField]
	private int comboThreshold = 5;
	[SerializeField]
	private bool checkAirUnit;

	public bool CheckAirUnit
	{
		get { return checkAirUnit; }
		set { checkAirUnit = value; }
	}

	public bool NeedToUse
	{
		get { return CanAttack && UnitCombo >= comboThreshold; }
	}

	private void Mighty()
	{
		List<Unit> targets = Targets;
		foreach (Unit target in targets)
		{
			target.DealDamage(AttackPower, 0f, 0f);
		}
		if (targets.Count > 0)
		{
			StartCoolDown();
			SpendUnitCombo();
		}
	}
}
