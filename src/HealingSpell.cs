using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives hit points back to the most hurt unit of its own side within range, up to that unit's full hit points. It is
/// needed while one of them is hurt; the healer holds back while a unit of the other side is within its range (it is
/// being watched). The unit's state machine heals by playing Heal.
/// </summary>
public class HealingSpell : AttackAction
{
	public bool NeedToUse
	{
		get { return MostHurt != null; }
	}

	public bool IsBeingWatched
	{
		get { return OpponentsInRange(Range).Count > 0; }
	}

	protected override List<Unit> Targets
	{
		get { return AlliesInRange(Range); }
	}

	private Unit MostHurt
	{
		get
		{
			Unit mostHurt = null;
			foreach (Unit unit in Targets)
			{
				if (unit.Hp < unit.MaxHp && (mostHurt == null || unit.Hp / unit.MaxHp < mostHurt.Hp / mostHurt.MaxHp))
				{
					mostHurt = unit;
				}
			}
			return mostHurt;
		}
	}

	private void Heal()
	{
		Unit unit = MostHurt;
		if (unit != null)
		{
			unit.Hp = Mathf.Min(unit.MaxHp, unit.Hp + AttackPower);
			StartCoolDown();
		}
	}
}
