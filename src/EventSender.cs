/// <summary>
/// Which device of a PVP battle sent an event.
/// </summary>
public enum EventSender
{
	Host,
	Client
}
