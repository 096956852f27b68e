/// <summary>
/// The currency of a price; "0" in the data means coins.
/// </summary>
public enum BuyUnit
{
	Coins = 0,
	Gems = 1
}
