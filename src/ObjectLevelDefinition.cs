using System.Xml.Linq;

/// <summary>
/// One level of a configured object. LevelNum "-1" stands for an object that is not owned yet.
/// </summary>
public class ObjectLevelDefinition : Definition
{
	public string LevelNum;

	public ObjectLevelDefinition(string levelNum)
	{
		LevelNum = levelNum;
	}

	public ObjectLevelDefinition(XElement element) : base(element)
	{
		LevelNum = (string)element.Attribute("num");
	}

	public bool HasAttribute(string name)
	{
		return AttributeMap.ContainsKey(name);
	}
}
