using System.Collections;
using System.Xml.Linq;

/// <summary>
/// One object of a configuration file: <object name id> with its <attribute name value> entries, its nested
/// objects by name and its per-level entries (<level num>) in order.
/// </summary>
public class Definition
{
	public string Key;
	public int Id;
	public Hashtable AttributeMap = new Hashtable();
	public Hashtable ChildObjectMap = new Hashtable();
	public ArrayList LevelArray = new ArrayList();

	public Definition()
	{
	}

	public Definition(XElement element)
	{
		Key = (string)element.Attribute("name");
		Id = (int?)element.Attribute("id") ?? 0;
		foreach (XElement child in element.Elements())
		{
			switch (child.Name.LocalName)
			{
			case "attribute":
				AttributeMap[(string)child.Attribute("name")] = (string)child.Attribute("value");
				break;
			case "object":
				Definition def = new Definition(child);
				ChildObjectMap[def.Key] = def;
				break;
			case "level":
				LevelArray.Add(new ObjectLevelDefinition(child));
				break;
			}
		}
	}

	/// <summary>
	/// Null when the attribute is absent.
	/// </summary>
	public string GetAttributeValue(string name)
	{
		return AttributeMap[name] as string;
	}
}
