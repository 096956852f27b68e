using System.Collections;

/// <summary>
/// One wave of a level: how long after the previous wave it starts (WaveInterval, seconds), whether it waits
/// for the field to clear (CriticalWave, a CriticalWave value) or plays a storyboard shot instead
/// (StoryWave, ShotID), and its army: the enemy unit keys of its "army" attribute, comma-separated, spawned in
/// that order.
/// </summary>
public class WaveDefinition
{
	public float WaveInterval;
	public int CriticalWave;
	public bool StoryWave;
	public int ShotID;
	public ArrayList ArmyList = new ArrayList();

	private int cursor;

	public WaveDefinition(ObjectLevelDefinition def)
	{
		WaveInterval = float.Parse(def.GetAttributeValue("WaveInterval") ?? "0");
		CriticalWave = int.Parse(def.GetAttributeValue("CriticalWave") ?? "0");
		StoryWave = bool.Parse(def.GetAttributeValue("StoryWave") ?? "false");
		ShotID = int.Parse(def.GetAttributeValue("ShotID") ?? "0");
		string army = def.GetAttributeValue("army");
		if (army != null)
		{
			foreach (string key in army.Split(','))
			{
				ArmyList.Add(Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key.Trim()));
			}
		}
	}

	public void ResetIterator()
	{
		cursor = 0;
	}

	public bool HasNextArmy()
	{
		return cursor < ArmyList.Count;
	}

	/// <summary>
	/// The next enemy's unit definition; the cursor then holds its number, from 1.
	/// </summary>
	public Definition MoveToNextArmy()
	{
		cursor++;
		return (Definition)ArmyList[cursor - 1];
	}

	public int GetCursor()
	{
		return cursor;
	}

	public int ArmyCount()
	{
		return ArmyList.Count;
	}
}
