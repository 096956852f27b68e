/// <summary>
/// The shop's packages of Resources/Config/Package.xml, keyed by product id: unitType (a BuyUnit name),
/// quantity, and price (a three-letter currency code, then the amount).
/// </summary>
public class PackageConfiguration : Configuration
{
	public PackageConfiguration() : base(ConfigType.Package)
	{
	}
}
