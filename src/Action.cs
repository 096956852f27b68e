using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's behaviour beside its Character on the unit's body: its attacks, its idling, its summoning. The unit's
/// state machine starts it by playing its animation, whose event is the behaviour's function of the same name (see
/// Character.LastAnimationName). What it aims at are the living units on the field within its reach, nearest first.
/// </summary>
public class Action : MonoBehaviour
{
	protected List<Unit> OpponentsInRange(float range)
	{
		Unit unit = GetComponent<Unit>();
		return unit.UnitsInRange(unit.OtherSide, range);
	}

	protected List<Unit> AlliesInRange(float range)
	{
		Unit unit = GetComponent<Unit>();
		return unit.UnitsInRange(unit.UnitOwner, range);
	}
}
