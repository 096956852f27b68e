/// <summary>
/// Keys of a rematch answer.
/// </summary>
public enum ParamKeyRetry
{
	Retry
}
