/// <summary>
/// The tabs of the selection screen: what the info panel describes.
/// </summary>
public enum SelectionTab
{
	Ally,
	Skill,
	Item
}
