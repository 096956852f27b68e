using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One level: its settings, the items a win awards (child "AwardItem": item key to quantity), the enemies the
/// selection screen shows (child "DisplayEnemy": slot name to unit key) and its waves (the level entries, in
/// order), walked with a cursor.
/// </summary>
public class LevelDefinition
{
	public Dictionary<string, string> LevelSetting = new Dictionary<string, string>();
	public Dictionary<string, string> AwardItem;
	public Dictionary<string, string> DisplayEnemy;
	public ArrayList WaveList = new ArrayList();

	private int cursor;

	public LevelDefinition(Definition def)
	{
		foreach (DictionaryEntry entry in def.AttributeMap)
		{
			LevelSetting[(string)entry.Key] = (string)entry.Value;
		}
		if (def.ChildObjectMap.ContainsKey("AwardItem"))
		{
			AwardItem = ToDictionary((Definition)def.ChildObjectMap["AwardItem"]);
		}
		DisplayEnemy = def.ChildObjectMap.ContainsKey("DisplayEnemy") ? ToDictionary((Definition)def.ChildObjectMap["DisplayEnemy"]) : new Dictionary<string, string>();
		foreach (ObjectLevelDefinition wave in def.LevelArray)
		{
			WaveList.Add(new WaveDefinition(wave));
		}
	}

	public void ResetIterator()
	{
		cursor = 0;
		foreach (WaveDefinition wave in WaveList)
		{
			wave.ResetIterator();
		}
	}

	public bool HasNextWave()
	{
		return cursor < WaveList.Count;
	}

	/// <summary>
	/// The next wave; the cursor then holds its number, from 1.
	/// </summary>
	public WaveDefinition MoveToNextWave()
	{
		cursor++;
		return (WaveDefinition)WaveList[cursor - 1];
	}

	public int GetCursor()
	{
		return cursor;
	}

	private static Dictionary<string, string> ToDictionary(Definition def)
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		foreach (DictionaryEntry entry in def.AttributeMap)
		{
			map[(string)entry.Key] = (string)entry.Value;
		}
		return map;
	}
}
