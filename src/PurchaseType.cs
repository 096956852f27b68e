/// <summary>
/// What an upgrade buys; it picks the profile table that holds the level.
/// </summary>
public enum PurchaseType
{
	Hero,
	AutoHero,
	Unit,
	SpecialSkill,
	Support,
	Base,
	Item
}
