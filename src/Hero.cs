using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A side's hero: a character the player moves, with the special skills selected for it.
/// </summary>
public class Hero : Character
{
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
	/// Sends the hero's state machine into its Special Attack state. The attack's projectile belongs to the fight,
	/// which is not built here, so there is none to return.
	/// </summary>
	public GameObject DoHeroSPAttack(int spIndex, int spLevel)
	{
		Fsm.SendEvent("SPECIAL_ATTACK");
		return null;
	}
}
