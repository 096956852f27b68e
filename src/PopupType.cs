/// <summary>
/// The kinds of popup; each is shown by the popup class named after it (Message by MessagePopup, ...).
/// </summary>
public enum PopupType
{
	Message,
	Info,
	Upgrade,
	Shop,
	Transfer,
	Lobby,
	Pause,
	Result,
	Dungeon,
	Dialog,
	Hints,
	DailyReward
}
