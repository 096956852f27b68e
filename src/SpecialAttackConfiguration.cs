using System.Collections.Generic;

/// <summary>
/// The heroes' special skills of Resources/Config/SpecialAttack.xml. A skill's shown damage is the sum, over
/// the damage keys its level has, of that level's damage times the skill's hit count of the same index.
/// </summary>
public class SpecialAttackConfiguration : Configuration
{
	public readonly string[] KEY_ATTACK_DAMAGE = new string[] { "damage", "explodeDamage" };
	public readonly string[] KEY_ATTACK_HIT_COUNT = new string[] { "hitCount", "explodeHitCount" };

	public SpecialAttackConfiguration() : base(ConfigType.SpecialAttack)
	{
	}

	/// <summary>
	/// The skills whose owner is that hero, in file order.
	/// </summary>
	public List<Definition> GetHeroSPList(string heroKey)
	{
		List<Definition> list = new List<Definition>();
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue("owner") == heroKey)
			{
				list.Add(def);
			}
		}
		return list;
	}
}
