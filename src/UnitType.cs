/// <summary>
/// A unit's kind, parsed from the unitType of its configuration (ignoring case): the army units' kinds, and Base
/// for the two portals, which are built from the base of the environment units.
/// </summary>
public enum UnitType
{
	Hero,
	AutoHero,
	SummonUnit,
	EnemyUnit,
	Boss,
	Base
}
