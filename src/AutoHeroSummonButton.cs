/// <summary>
/// A summon button for an auto hero.
/// </summary>
public class AutoHeroSummonButton : SummonButton
{
}
