/// <summary>
/// The itemType attribute of an item; a missing one reads as InGame.
/// </summary>
public enum ItemType
{
	InGame = 0,
	BeforeGame = 1
}
