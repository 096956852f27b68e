/// <summary>
/// What a popup tells its handler: a button, the end of its show or hide animation, or the end of its count-down.
/// </summary>
public enum PopupResponse
{
	Confirm,
	Cancel,
	Close,
	FinishShow,
	FinishHide,
	Timesup
}
