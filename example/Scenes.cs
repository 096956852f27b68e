// The engine's part of the scenes: one line a scene, saying which components its root objects carry. The fields
// that the scene data would fill are filled by the engine stand-in with child objects named after them.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string First = "Title";

	public static void Register()
	{
		Engine.scenes["Title"] = () => Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue");
		Engine.scenes["Loading"] = () => new GameObject("Loading", typeof(Loading));
		Engine.scenes["UpgradeMenu"] = () => { new GameObject("CoinInfo", typeof(CoinInfo)); Tabs(typeof(UpgradeHero), typeof(UpgradeCreature), typeof(UpgradeSupport), typeof(UpgradeItem)); };
		Engine.data[typeof(UpgradeHero)] = c => { Row(((UpgradeHero)c).upgardeHeroItem, typeof(UpgradeHeroButton)); Row(((UpgradeHero)c).upgradeSPItem, typeof(UpgradeSPButton)); };
		Engine.data[typeof(UpgradeCreature)] = c => Row(((UpgradeCreature)c).upgradeCreatureItem, typeof(UpgradeCreatureButton));
		Engine.data[typeof(UpgradeSupport)] = c => { Row(((UpgradeSupport)c).upgradeCreatureItem, typeof(UpgradeCreatureButton)); Row(((UpgradeSupport)c).upgradeSupportItem, typeof(UpgradeSupportButton)); };
		Engine.data[typeof(UpgradeItem)] = c => Row(((UpgradeItem)c).upgradeItem, typeof(UpgradeItemButton));
		Engine.data[typeof(UpgradePopup)] = c => { Cells(c, "infoLabels", 10); Cells(c, "infoTransform", 4); };
		Engine.data[typeof(ShopPopup)] = c => { c.transform.Find("package").gameObject.AddComponent<UITable>(); c.transform.Find("freeCoinsBtnGO").gameObject.AddComponent<BoxCollider>(); Prefab(c.transform.Find("shopPackage").gameObject); };
		Engine.data[typeof(TransferPopup)] = c => Transfers(c, 1, 100, 10, 1100, 50, 6000);
	}

	/// <summary>A prefab the scene's data points to, with its components, kept out of the scene as an asset is: under an
	/// inactive holder.</summary>
	private static void Prefab(GameObject prefab, params System.Type[] components)
	{
		GameObject assets = new GameObject("Assets");
		assets.SetActive(false);
		assets.transform.parent = prefab.transform.parent;
		prefab.transform.parent = assets.transform;
		foreach (System.Type type in components) prefab.AddComponent(type);
	}

	/// <summary>An array field of the scene's data filled with cells: children carrying the element's component.</summary>
	private static void Cells(Component owner, string field, int count)
	{
		FieldInfo info = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		System.Type type = info.FieldType.GetElementType();
		System.Array cells = System.Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			GameObject cell = new GameObject(type.Name + (i + 1));
			cell.transform.parent = owner.transform;
			cells.SetValue(type == typeof(Transform) ? cell.transform : cell.AddComponent(type), i);
		}
		info.SetValue(owner, cells);
	}

	/// <summary>The upgrade menu's tabs: a host with a page on each tab button, each page pointing at the host.</summary>
	private static void Tabs(params System.Type[] pages)
	{
		UITabHost host = new GameObject("Tabs").AddComponent<UITabHost>();
		foreach (System.Type page in pages)
		{
			GameObject tab = new GameObject(page.Name);
			tab.transform.parent = host.transform;
			Component c = tab.AddComponent(page);
			GameObject placeholder = tab.transform.Find("tabHost").gameObject;
			placeholder.SetActive(false);
			Object.Destroy(placeholder);
			page.GetField("tabHost", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, host);
		}
	}

	/// <summary>A row prefab of an upgrade tab: its button on a child named "button", whose icon takes a tap for the
	/// info popup.</summary>
	private static void Row(GameObject prefab, System.Type button)
	{
		Prefab(prefab);
		GameObject go = new GameObject("button");
		go.transform.parent = prefab.transform;
		go.AddComponent(button);
		UIButtonMessage icon = go.transform.Find("upgradeIcon").gameObject.AddComponent<UIButtonMessage>();
		icon.target = go;
		icon.functionName = "OnClickIcon";
	}

	/// <summary>The transfer popup's packages as its prefab lays them out under "package" (gems and coins of each), and
	/// its coin tween telling the popup when the effect has moved, so the fade follows.</summary>
	private static void Transfers(Component popup, params int[] gemsAndCoins)
	{
		Prefab(popup.transform.Find("transferPackage").gameObject);
		for (int i = 0; i < gemsAndCoins.Length; i += 2)
		{
			TransferPackage package = new GameObject("transfer" + gemsAndCoins[i]).AddComponent<TransferPackage>();
			package.transform.parent = popup.transform.Find("package");
			package.gemNum = gemsAndCoins[i];
			package.coinNum = gemsAndCoins[i + 1];
		}
		TweenPosition tween = popup.transform.Find("tweenTransferCoinPos").GetComponent<TweenPosition>();
		tween.eventReceiver = popup.gameObject;
		tween.callWhenFinished = "EndCoinPosTransfer";
	}

	/// <summary>A button as NGUI's UIButtonMessage makes one: a tap sends the function to the target.</summary>
	private static GameObject Button(string name, GameObject target, string function)
	{
		GameObject go = new GameObject(name);
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}
}
