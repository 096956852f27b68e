using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's attack. It has a target while a unit of the other side stands within its range, and it can attack once
/// its cool-down has run out; the cool-down runs down while the unit's state machine ticks it. Its strike, the
/// function its animation calls, starts the cool-down again. Each normal hit adds to the unit's combo, which the
/// power and mighty attacks spend.
/// </summary>
public abstract class AttackAction : Action
{
	[SerializeField]
	private float attackPower;
	[SerializeField]
	private float range = 100f;
	[SerializeField]
	private float interval = 1f;

	private float coolDownTimer;
	private int combo;

	/// <summary>
	/// The damage of a strike (for a healing spell, the hit points it gives back).
	/// </summary>
	public float AttackPower
	{
		get { return attackPower; }
		set { attackPower = value; }
	}

	/// <summary>
	/// How far along the field the attack reaches.
	/// </summary>
	public float Range
	{
		get { return range; }
		set { range = value; }
	}

	/// <summary>
	/// Seconds from a strike until the attack is ready again.
	/// </summary>
	public float Interval
	{
		get { return interval; }
		set { interval = value; }
	}

	public virtual bool HasTarget
	{
		get { return Targets.Count > 0; }
	}

	public bool CanAttack
	{
		get { return coolDownTimer <= 0f; }
	}

	public void CoolDown(float deltaTime)
	{
		coolDownTimer -= deltaTime;
	}

	public void AccumulateCombo()
	{
		combo++;
	}

	/// <summary>
	/// What the attack aims at, nearest first.
	/// </summary>
	protected virtual List<Unit> Targets
	{
		get { return OpponentsInRange(Range); }
	}

	/// <summary>
	/// The hits the unit's attacks have added up since its last power or mighty attack.
	/// </summary>
	protected int UnitCombo
	{
		get
		{
			int sum = 0;
			foreach (AttackAction attack in GetComponents<AttackAction>())
			{
				sum += attack.combo;
			}
			return sum;
		}
	}

	protected void SpendUnitCombo()
	{
		foreach (AttackAction attack in GetComponents<AttackAction>())
		{
			attack.combo = 0;
		}
	}

	/// <summary>
	/// Strikes the unit for the attack's power and starts the cool-down.
	/// </summary>
	protected void Strike(Unit target)
	{
		target.DealDamage(AttackPower, 0f, 0f);
		StartCoolDown();
	}

	protected void StartCoolDown()
	{
		coolDownTimer = Interval;
	}
}
