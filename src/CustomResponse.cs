/// <summary>
/// What the host answers. The numbers stay apart from CustomRequest's, since both are written under the same key of
/// an event's table.
/// </summary>
public enum CustomResponse
{
	SummonUnit = 101,
	UpgradeMP = 102,
	SpecialAttack = 103
}
