using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A side's hero: a character the player moves, with the special skills selected for it. A hero that moves by itself
/// (the generated opponent's) turns with its walk animations: WalkForward toward the other side, WalkBackward away.
/// </summary>
public class Hero : Character
{
	private const string SPECIAL_ATTACK_EVENT = "SPECIAL_ATTACK";
	private const string AMMO_PATH = "Prefabs/Ammo/";

	private List<Definition> spDef = new List<Definition>();

	/// <summary>
	/// The definitions of the selected special skills, in the order of the selection.
	/// </summary>
	public List<Definition> SpDef
	{
		get { return spDef; }
		set { spDef = value; }
	}

	/// <summary>
	/// The same move seen from the other side of the field.
	/// </summary>
	public Direction FlipDirection(Direction direction)
	{
		if (direction == Direction.Left)
		{
			return Direction.Right;
		}
		if (direction == Direction.Right)
		{
			return Direction.Left;
		}
		return Direction.None;
	}

	/// <summary>
	/// Starts the selected skill at the level: the state machine plays its animation, SP and the number its key ends
	/// with, and the skill's ammo goes out from the hero for the hero's side, with the level's damage (each damage times
	/// its hit count), critical rate, knock-back and attributes; an ammo that flies to a point flies at the nearest unit
	/// of the other side. Returns the ammo.
	/// </summary>
	public GameObject DoHeroSPAttack(int spIndex, int spLevel)
	{
		Definition spDef = SpDef[spIndex];
		ObjectLevelDefinition levelDef = (ObjectLevelDefinition)spDef.LevelArray[spLevel - 1];
		GetComponent<SpecialAttackPool>().pendingSpecialAttack = int.Parse(spDef.Key.Substring(spDef.Key.Length - 2));
		Fsm.SendEvent(SPECIAL_ATTACK_EVENT);

		GameObject attack = (GameObject)Instantiate(Resources.Load(AMMO_PATH + spDef.GetAttributeValue("ammo")), transform.position, Quaternion.identity);
		Ammo ammo = attack.GetComponent<Ammo>();
		for (int i = 0; i < Manager.SpConfig.KEY_ATTACK_DAMAGE.Length; i++)
		{
			if (levelDef.HasAttribute(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]))
			{
				ammo.AttackPower += float.Parse(levelDef.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i])) * float.Parse(spDef.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i]));
			}
		}
		ammo.CriticalRate = float.Parse(levelDef.GetAttributeValue("criticalRate") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
		ammo.KnockbackDistance = float.Parse(levelDef.GetAttributeValue("knockbackDistance") ?? "0");
		ammo.SpecialKeyConfig = new Dictionary<string, string>();
		foreach (DictionaryEntry entry in levelDef.AttributeMap)
		{
			ammo.SpecialKeyConfig[(string)entry.Key] = (string)entry.Value;
		}
		TargetedAmmo targetedAmmo = ammo as TargetedAmmo;
		if (targetedAmmo != null)
		{
			targetedAmmo.targetPosition = UnitsInRange(OtherSide, float.MaxValue)[0].UnitTransform.position;
		}
		ammo.Launch(UnitOwner);
		return attack;
	}

	private void WalkForward()
	{
		MoveDirection = UnitOwner == UnitOwner.Player ? Direction.Right : Direction.Left;
	}

	private void WalkBackward()
	{
		MoveDirection = UnitOwner == UnitOwner.Player ? Direction.Left : Direction.Right;
	}
}
