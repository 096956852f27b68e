using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The definitions of one configuration file, Resources/Config/<ConfigType>.xml, in file order.
/// </summary>
public class Configuration
{
	protected List<Definition> definitions = new List<Definition>();
	private Dictionary<string, Definition> byKey = new Dictionary<string, Definition>();

	public Configuration(ConfigType type)
	{
		TextAsset file = (TextAsset)Resources.Load("Config/" + type);
		foreach (XElement element in XDocument.Parse(file.text).Root.Elements("object"))
		{
			Definition def = new Definition(element);
			definitions.Add(def);
			byKey[def.Key] = def;
		}
	}

	public Configuration DefParser
	{
		get { return this; }
	}

	public int GetTotalChildren()
	{
		return definitions.Count;
	}

	public Definition GetDefinitionByInternalKey(string key)
	{
		Definition def;
		return key != null && byKey.TryGetValue(key, out def) ? def : null;
	}

	/// <summary>
	/// The entry of that level of the object, or null when it has none.
	/// </summary>
	public ObjectLevelDefinition GetSpecificLevel(string key, int level)
	{
		Definition def = GetDefinitionByInternalKey(key);
		if (def != null)
		{
			foreach (ObjectLevelDefinition levelDef in def.LevelArray)
			{
				if (levelDef.LevelNum == level.ToString())
				{
					return levelDef;
				}
			}
		}
		return null;
	}
}
