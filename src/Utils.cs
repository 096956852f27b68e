using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the game's classes.
/// </summary>
public static class Utils
{
	public static bool IsEmpty(string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// The definitions of a configuration list as a typed list.
	/// </summary>
	public static List<Definition> ArrayToList(this ArrayList list)
	{
		List<Definition> result = new List<Definition>();
		foreach (Definition def in list)
		{
			result.Add(def);
		}
		return result;
	}
}
