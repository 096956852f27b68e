using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A projectile or effect that an attack sends out. Whoever fires it sets its power, then launches it for a side: it
/// then hits only the other side's units (its layer is the side's sight, which meets only the other side's bodies).
/// While it flies, the first unit it touches takes its buffs and its hit; kinds that sweep through several units
/// handle their touches themselves.
/// </summary>
public abstract class Ammo : MonoBehaviour
{
	protected Transform ammoTransform;
	/// <summary>
	/// How far the ammo travels (for a wave, where it ends).
	/// </summary>
	[SerializeField]
	protected Vector2 distance;

	public GameObject[] hitEffects;

	public bool IsFlying { get; set; }

	public float AttackPower { get; set; }

	public float CriticalRate { get; set; }

	public float KnockbackDistance { get; set; }

	public List<BuffData> BuffDataList { get; set; }

	/// <summary>
	/// The attributes of the special attack's level that fired it.
	/// </summary>
	public Dictionary<string, string> SpecialKeyConfig { get; set; }

	public Character.Direction FlyingDirection { get; protected set; }

	protected virtual void Awake()
	{
		ammoTransform = transform;
	}

	/// <summary>
	/// Fires the ammo for the side.
	/// </summary>
	public void Launch(UnitOwner owner)
	{
		gameObject.layer = (int)(owner == UnitOwner.Player ? CustomLayer.AllySight : CustomLayer.EnemySight);
		Fire();
	}

	protected abstract void Fire();

	protected virtual void Explode()
	{
		IsFlying = false;
		Destroy(transform.root.gameObject);
	}

	/// <summary>
	/// Left or right as the ammo travels: toward its target point, or along its distance.
	/// </summary>
	protected void RefreshFlyingDirection()
	{
		TargetedAmmo targeted = this as TargetedAmmo;
		float travel = targeted != null ? targeted.targetPosition.x - ammoTransform.position.x : distance.x;
		FlyingDirection = travel < 0f ? Character.Direction.Left : Character.Direction.Right;
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		Unit unit = other.attachedRigidbody != null ? other.attachedRigidbody.GetComponent<Unit>() : null;
		if (!IsFlying || unit == null)
		{
			return;
		}
		IsFlying = false;
		if (BuffDataList != null)
		{
			foreach (BuffData buffData in BuffDataList)
			{
				BuffManager.AddBuff(buffData, unit);
			}
		}
		unit.DealDamage(AttackPower, CriticalRate, KnockbackDistance);
		if (hitEffects != null && hitEffects.Length > 0)
		{
			Instantiate(hitEffects[Random.Range(0, hitEffects.Length)], unit.UnitTransform.position, Quaternion.identity);
		}
	}

	protected virtual void OnTriggerStay(Collider other)
	{
	}
}
