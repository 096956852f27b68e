/// <summary>
/// Keys of a special attack request and response.
/// </summary>
public enum ParamKeySPAttack
{
	SPIndex,
	Position
}
