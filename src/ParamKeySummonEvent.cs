/// <summary>
/// Keys of a summon request and response.
/// </summary>
public enum ParamKeySummonEvent
{
	AllowSummon,
	SummonIndex,
	CoolDownTimerIndex,
	UnitOwner,
	SummonPosition
}
