using UnityEngine;

/// <summary>
/// One package of the shop: shows what it gives and its price from the package configuration; a tap buys
/// it through the store.
/// </summary>
public class ShopPackage : MonoBehaviour
{
	[SerializeField] private UISprite unitIcon;
	[SerializeField] private UILabel quantityLabel;
	[SerializeField] private UILabel priceLabel;

	private string packageKey;

	/// <summary>
	/// The package takes its key as its name, so each of the six can be told apart.
	/// </summary>
	public void SetupPackage(string packageKey, int index)
	{
		this.packageKey = packageKey;
		gameObject.name = packageKey;
		Definition pkg = Manager.PackageConfig.GetDefinitionByInternalKey(packageKey);
		unitIcon.spriteName = pkg.GetAttributeValue("unitType") == BuyUnit.Gems.ToString() ? "icon_gems" : "icon_coins";
		quantityLabel.text = pkg.GetAttributeValue("quantity");
		priceLabel.text = pkg.GetAttributeValue("price");
	}

	void OnClick()
	{
		Manager.M2Wrapper.PurchasePackage(packageKey);
	}
}
