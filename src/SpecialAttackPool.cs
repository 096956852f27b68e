using UnityEngine;

/// <summary>
/// A unit's special attacks: the number of the one to play next, whose animation is "SP" and that number in two
/// digits. The special attack state plays it and clears it.
/// </summary>
public class SpecialAttackPool : MonoBehaviour
{
	public int pendingSpecialAttack;
}
