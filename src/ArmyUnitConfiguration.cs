using System.Collections;

/// <summary>
/// The army units of Resources/Config/ArmyUnit.xml: heroes, auto heroes, summonable units and enemies, told
/// apart by their unitType attribute.
/// </summary>
public class ArmyUnitConfiguration : Configuration
{
	private const string KEY_UNIT_TYPE = "unitType";

	public ArmyUnitConfiguration() : base(ConfigType.ArmyUnit)
	{
	}

	public ArrayList GetAutoHeroList()
	{
		return GetUnitList("AutoHero");
	}

	public ArrayList GetSummonableUnitList()
	{
		return GetUnitList("SummonUnit");
	}

	/// <summary>
	/// Every unit of the file, in file order.
	/// </summary>
	public ArrayList GetArmuUnitList()
	{
		return new ArrayList(definitions);
	}

	/// <summary>
	/// The enemy side: EnemyUnit and Boss.
	/// </summary>
	public ArrayList GetEnemyUnitList()
	{
		ArrayList list = GetUnitList("EnemyUnit");
		list.AddRange(GetUnitList("Boss"));
		return list;
	}

	public bool IsUnitKey(string key)
	{
		return GetDefinitionByInternalKey(key) != null;
	}

	/// <summary>
	/// Gives the unit its kind and the stats of that level of its definition (maxLife, defense, moveSpeed); a unit
	/// of the environment units (the base) takes the same attributes. Its attacks come with it: a melee attack of
	/// attackDamage, a ranged attack of rangeAtkDamage, a healing spell of rangeHeal and the power and mighty attacks
	/// that its combo brings, of powerAtkDamage and mightyAtkDamage, each once every attackInterval seconds, all but
	/// the melee one as far as attackRange; a summoner (summonKey) calls that unit.
	/// </summary>
	public Character SetupConfig(Definition def, Character unit, int level)
	{
		unit.UnitType = (UnitType)System.Enum.Parse(typeof(UnitType), def.GetAttributeValue(KEY_UNIT_TYPE), true);
		foreach (ObjectLevelDefinition levelDef in def.LevelArray)
		{
			if (levelDef.LevelNum == level.ToString())
			{
				unit.MaxHp = float.Parse(levelDef.GetAttributeValue("maxLife"));
				unit.Hp = unit.MaxHp;
				unit.Defense = float.Parse(levelDef.GetAttributeValue("defense") ?? "0");
				unit.MoveSpeed = float.Parse(levelDef.GetAttributeValue("moveSpeed") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
				SetupAttack(unit, typeof(MeleeAttack), levelDef, "attackDamage");
				SetupAttack(unit, typeof(RangedAttack), levelDef, "rangeAtkDamage");
				SetupAttack(unit, typeof(HealingSpell), levelDef, "rangeHeal");
				SetupAttack(unit, typeof(PowerAttack), levelDef, "powerAtkDamage");
				SetupAttack(unit, typeof(MightyAttack), levelDef, "mightyAtkDamage");
			}
		}
		if (def.GetAttributeValue("summonKey") != null && unit.GetComponent<SummoningSpell>() == null)
		{
			unit.gameObject.AddComponent<SummoningSpell>().AddSummonKey(def.GetAttributeValue("summonKey"));
		}
		return unit;
	}

	private void SetupAttack(Character unit, System.Type kind, ObjectLevelDefinition levelDef, string damageKey)
	{
		if (!levelDef.HasAttribute(damageKey))
		{
			return;
		}
		AttackAction attack = (AttackAction)unit.GetComponent(kind);
		if (attack == null)
		{
			attack = (AttackAction)unit.gameObject.AddComponent(kind);
		}
		attack.AttackPower = float.Parse(levelDef.GetAttributeValue(damageKey));
		attack.Interval = float.Parse(levelDef.GetAttributeValue("attackInterval") ?? "1", System.Globalization.CultureInfo.InvariantCulture);
		if (kind != typeof(MeleeAttack) && levelDef.HasAttribute("attackRange"))
		{
			attack.Range = float.Parse(levelDef.GetAttributeValue("attackRange"));
		}
	}

	private ArrayList GetUnitList(string unitType)
	{
		ArrayList list = new ArrayList();
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue(KEY_UNIT_TYPE) == unitType)
			{
				list.Add(def);
			}
		}
		return list;
	}
}
