/// <summary>
/// Keys of an MP upgrade request and response. The request's flag is written as IsHostUpgrade and read as
/// IsFromOwner, one key under two names; the response reads UpgradeSuccess and MPData as 1 and 2.
/// </summary>
public enum ParamKeyUpgradeMP
{
	IsHostUpgrade = 0,
	IsFromOwner = IsHostUpgrade,
	UpgradeSuccess = 1,
	MPData = 2
}
