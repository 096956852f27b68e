/// <summary>
/// The gifts of Resources/Config/Gift.xml: "1".."7" for the daily reward days, "8" for the one-off gift of a
/// PVP win. Each has Cookies (the amount) and Icon.
/// </summary>
public class GiftConfiguration : Configuration
{
	public GiftConfiguration() : base(ConfigType.Gift)
	{
	}
}
