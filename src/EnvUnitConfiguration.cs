using System.Collections;

/// <summary>
/// The environment units of Resources/Config/EnvUnit.xml: the player's base (unitType Base) and the units
/// built beside it (unitType EnvUnit).
/// </summary>
public class EnvUnitConfiguration : Configuration
{
	private ArrayList envUnitList = new ArrayList();
	private Definition baseDef;

	public EnvUnitConfiguration() : base(ConfigType.EnvUnit)
	{
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue("unitType") == "Base")
			{
				baseDef = def;
			}
			else
			{
				envUnitList.Add(def);
			}
		}
	}

	public ArrayList EnvUnitList
	{
		get { return envUnitList; }
	}

	public Definition BaseDef
	{
		get { return baseDef; }
	}
}
