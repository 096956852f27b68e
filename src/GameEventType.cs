/// <summary>
/// The events of the game that can pick an item up; none is named yet.
/// </summary>
public enum GameEventType
{
}
