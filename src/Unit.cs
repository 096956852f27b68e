using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's body: the object under the unit's root that carries its side, its kind, its hit points and its state
/// machine; the root is what moves. A hit takes the damage less the unit's armour off its hit points, doubled when it
/// is critical. When the hit points run out the unit dies once: unitDeadEvent is raised while the unit still counts on
/// the field, then its state machine hears DEAD.
/// </summary>
public class Unit : MonoBehaviour
{
	public delegate void UnitDeadHandler(object sender);

	private const float CRITICAL_FACTOR = 2f;

	private static readonly List<Unit> onField = new List<Unit>();

	public event UnitDeadHandler unitDeadEvent;

	private float hp;
	private bool dead;

	/// <summary>
	/// The units of both sides on the field, living or fallen.
	/// </summary>
	public static List<Unit> OnField
	{
		get
		{
			onField.RemoveAll(unit => unit == null);
			return onField;
		}
	}

	public UnitOwner UnitOwner { get; set; }

	public UnitType UnitType { get; set; }

	/// <summary>
	/// The side this unit fights.
	/// </summary>
	public UnitOwner OtherSide
	{
		get { return UnitOwner == UnitOwner.Player ? UnitOwner.Enemy : UnitOwner.Player; }
	}

	/// <summary>
	/// The hit points the unit has when whole; healing stops there.
	/// </summary>
	public float MaxHp { get; set; }

	/// <summary>
	/// Whether the main camera sees the unit.
	/// </summary>
	public bool IsVisible
	{
		get { return Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= Camera.main.GetScreenWidth() / 2f; }
	}

	public Transform UnitTransform
	{
		get { return transform; }
	}

	/// <summary>
	/// The hit box, at Colliders/Body.
	/// </summary>
	public BoxCollider BodyCollider
	{
		get { return transform.Find("Colliders/Body").GetComponent<BoxCollider>(); }
	}

	public float Hp
	{
		get { return hp; }
		set
		{
			hp = value;
			if (hp <= 0f && !dead)
			{
				Die();
			}
		}
	}

	/// <summary>
	/// The unit's own state machine; the portals have none.
	/// </summary>
	public PlayMakerFSM Fsm
	{
		get { return GetComponent<PlayMakerFSM>(); }
	}

	/// <summary>
	/// The living units of the side whose hit box is at most range away from this unit along the field, nearest first;
	/// never this unit itself.
	/// </summary>
	public List<Unit> UnitsInRange(UnitOwner side, float range)
	{
		List<Unit> units = new List<Unit>();
		foreach (Unit unit in OnField)
		{
			if (unit != this && unit.UnitOwner == side && unit.Hp > 0f && DistanceTo(unit) <= range)
			{
				units.Add(unit);
			}
		}
		units.Sort((a, b) => DistanceTo(a).CompareTo(DistanceTo(b)));
		return units;
	}

	private float DistanceTo(Unit unit)
	{
		return Mathf.Max(0f, Mathf.Abs(unit.transform.position.x - transform.position.x) - unit.BodyCollider.size.x / 2f);
	}

	/// <summary>
	/// What a hit's damage loses to the unit's armour.
	/// </summary>
	protected virtual float Armor
	{
		get { return 0f; }
	}

	void OnEnable()
	{
		onField.Add(this);
	}

	void OnDisable()
	{
		onField.Remove(this);
	}

	/// <summary>
	/// A hit on this unit: the damage less its armour, never below 0, doubled on a critical hit (one roll at
	/// criticalRate), comes off its hit points, and the unit takes the hit (OnHit). A hit as big as the hit points left
	/// that gets through the armour at all takes them whole, so a sweep that spends just the unit's hit points on it
	/// fells it. A fallen unit takes no more hits.
	/// </summary>
	public void DealDamage(float damage, float criticalRate, float knockbackDistance)
	{
		if (dead)
		{
			return;
		}
		float dealt = damage >= hp && damage > Armor ? hp : Mathf.Max(0f, damage - Armor);
		if (Random.value < criticalRate)
		{
			dealt *= CRITICAL_FACTOR;
		}
		Hp -= dealt;
		OnHit(knockbackDistance);
	}

	protected virtual void OnHit(float knockbackDistance)
	{
	}

	private void Die()
	{
		dead = true;
		if (unitDeadEvent != null)
		{
			unitDeadEvent(this);
		}
		if (Fsm != null)
		{
			Fsm.SendEvent("DEAD");
		}
	}

	/// <summary>
	/// The unit's last state: it leaves the battlefield.
	/// </summary>
	public void GoToHell()
	{
		Destroy(transform.parent.gameObject);
	}
}
