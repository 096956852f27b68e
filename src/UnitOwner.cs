/// <summary>
/// The side a unit fights for. It travels as its number in network events, so Player is 0 and Enemy 1.
/// </summary>
public enum UnitOwner
{
	Player = 0,
	Enemy = 1
}
