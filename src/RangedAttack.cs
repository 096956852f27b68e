using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shot at the nearest unit of the other side within range: a bullet flies to where that unit stands and hits the
/// first unit of the other side it meets. The unit's state machine shoots by playing Shoot.
/// </summary>
public class RangedAttack : AttackAction
{
	private const string BULLET = "Prefabs/Ammo/TargetedBullet";

	private void Shoot()
	{
		List<Unit> targets = Targets;
		if (targets.Count == 0)
		{
			return;
		}
		GameObject bullet = (GameObject)Instantiate(Resources.Load(BULLET), transform.position, Quaternion.identity);
		TargetedBullet ammo = bullet.GetComponent<TargetedBullet>();
		ammo.targetPosition = targets[0].UnitTransform.position;
		ammo.AttackPower = AttackPower;
		ammo.Launch(GetComponent<Unit>().UnitOwner);
		StartCoolDown();
	}
}
