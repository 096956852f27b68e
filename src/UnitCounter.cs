using System.Collections.Generic;

/// <summary>
/// Counts the battle's units: the enemy side's living units by their spawn name, its portal among them, and how many
/// units of each side have fallen.
/// </summary>
public class UnitCounter
{
	private Dictionary<string, Character> enemySpawnList = new Dictionary<string, Character>();
	private int[] fallen = new int[2];

	public Dictionary<string, Character> EnemySpawnList
	{
		get { return enemySpawnList; }
	}

	public void AddUnit(Character unit)
	{
		if (unit.UnitOwner == UnitOwner.Enemy)
		{
			enemySpawnList[unit.transform.parent.name] = unit;
		}
	}

	public void RemoveUnit(Character unit)
	{
		if (unit.UnitOwner == UnitOwner.Enemy)
		{
			enemySpawnList.Remove(unit.transform.parent.name);
		}
		fallen[(int)unit.UnitOwner]++;
	}

	/// <summary>
	/// The coins a side earned in a PVP battle: one for each unit of the other side that fell.
	/// </summary>
	public int CalculatePVPAward(UnitOwner owner)
	{
		return fallen[1 - (int)owner];
	}
}
