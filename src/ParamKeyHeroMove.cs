/// <summary>
/// Keys of a hero move request.
/// </summary>
public enum ParamKeyHeroMove
{
	Direction,
	Position
}
