using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player picked up in this battle: coins, gems and items (the level's award items join them on a win).
/// The result shows them; the coins are kept whatever the result, the gems and items only on a win.
/// </summary>
public class DropItemsManager : MonoBehaviour
{
	private const string KEY_COINS = "Coins";
	private const string KEY_GEMS = "Gems";
	private static readonly Vector3 ITEM_SIZE = new Vector3(60f, 60f, 1f);

	private int collectedCoins;
	private int collectedGems;
	private List<string> pickedList = new List<string>();

	public int CollectedCoins
	{
		get { return collectedCoins; }
	}

	public int CollectedGems
	{
		get { return collectedGems; }
	}

	/// <summary>
	/// The keys of the picked items, one entry for each piece.
	/// </summary>
	public List<string> PickedList
	{
		get { return pickedList; }
	}

	/// <summary>
	/// Puts an item of the definition on the battlefield; picking it up counts it here.
	/// </summary>
	public GameObject LoadItem(Definition itemDef)
	{
		GameObject itemObject = new GameObject(itemDef.Key);
		BoxCollider box = itemObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = ITEM_SIZE;
		Item item = itemObject.AddComponent<Item>();
		item.itemPickEvent += delegate(Item sender) { Pick(itemDef); };
		return itemObject;
	}

	private void Pick(Definition itemDef)
	{
		int value = int.Parse(itemDef.GetAttributeValue("affectedValue"));
		if (itemDef.Key == KEY_COINS)
		{
			collectedCoins += value;
		}
		else if (itemDef.Key == KEY_GEMS)
		{
			collectedGems += value;
		}
		else
		{
			AddPickedItem(itemDef.Key, 1);
		}
	}

	public void AddPickedItem(string itemKey, int qty)
	{
		for (int i = 0; i < qty; i++)
		{
			pickedList.Add(itemKey);
		}
	}

	/// <summary>
	/// The icons of the picked items, comma-separated, one for each piece. The flag is not read.
	/// </summary>
	public string GetPickedItemIcons(bool flag)
	{
		List<string> icons = new List<string>();
		foreach (string itemKey in pickedList)
		{
			icons.Add(Manager.ItemConfig.GetDefinitionByInternalKey(itemKey).GetAttributeValue("icon"));
		}
		return string.Join(",", icons.ToArray());
	}

	/// <summary>
	/// Adds the picked items, and the picked gems, to the profile: in-game or before-game items by their itemType.
	/// </summary>
	public void SavePickedItem()
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		foreach (string itemKey in pickedList)
		{
			Dictionary<string, int> quantities = Manager.ItemConfig.GetDefinitionByInternalKey(itemKey).GetAttributeValue("itemType") == "BeforeGame" ? profile.BeforeGameItemQty : profile.InGameItemQty;
			quantities[itemKey]++;
		}
		profile.Gems += collectedGems;
	}

	public void SavePickedCoins()
	{
		Manager.UserProfileManager.GetSelectedProfile().Coins += collectedCoins;
	}
}
