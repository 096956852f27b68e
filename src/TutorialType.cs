/// <summary>
/// The kind of a tutorial step: a tutor dialog or a hint on the battle screen.
/// </summary>
public enum TutorialType
{
	Dialog,
	Hints
}
