/// <summary>
/// Keys every network table may hold; their numbers stay clear of the other ParamKey enums, which share the tables.
/// Code holds the request or response code.
/// </summary>
public enum ParamKeyBasic
{
	Sender = 100,
	Code = 101
}
