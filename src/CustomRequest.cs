/// <summary>
/// What a player asks of the other device. The numbers stay apart from CustomResponse's, since both are written
/// under the same key of an event's table.
/// </summary>
public enum CustomRequest
{
	HeroMove = 1,
	SpecialAttack = 2,
	Summon = 3,
	UpgradeMP = 4,
	Retry = 5
}
