using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the player picked up in this battle: coins, gems and items (the level's award items join them on a win),
/// and what falls where enemies die: each death may drop one item, by the items' drop rates. The result shows them;
/// the coins went to the player as they were picked and stay whatever the result, the gems and items are kept only on
/// a win.
/// </summary>
public class DropItemsManager : MonoBehaviour
{
	private const string KEY_COINS = "Coins";
	private const string ITEM_GRAPH = "Item";
	private static readonly Vector3 ITEM_SIZE = new Vector3(60f, 60f, 1f);
	/// <summary>
	/// Seconds a dropped item waits to be picked up.
	/// </summary>
	private const float APPEAR_TIME = 10f;

	private int collectedCoins;
	private int collectedGems;
	private List<string> pickedList = new List<string>();

	public int CollectedCoins
	{
		get { return collectedCoins; }
		set { collectedCoins = value; }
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
	/// Puts an item of the definition on the battlefield, its body's box standing on its place: coins, or a plain item,
	/// with its state machine.
	/// </summary>
	public GameObject LoadItem(Definition itemDef)
	{
		GameObject itemObject = new GameObject(itemDef.Key);
		itemObject.AddComponent<Rigidbody>();
		BoxCollider box = itemObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = ITEM_SIZE;
		box.center = new Vector3(0f, ITEM_SIZE.y / 2f, 0f);
		itemObject.AddComponent(itemDef.Key == KEY_COINS ? typeof(Gems) : typeof(Item));
		itemObject.AddComponent<PlayMakerFSM>().Load(ITEM_GRAPH);
		return itemObject;
	}

	/// <summary>
	/// An enemy's death: one roll among the items that drop; the item won falls where the enemy stood.
	/// </summary>
	public void UnitDead(object sender)
	{
		float roll = Random.value;
		foreach (Definition itemDef in Manager.ItemConfig.GetDropItemList())
		{
			roll -= float.Parse(itemDef.GetAttributeValue("dropRate"), System.Globalization.CultureInfo.InvariantCulture);
			if (roll < 0f)
			{
				GameObject item = LoadItem(itemDef);
				item.transform.position = ((Unit)sender).transform.position;
				item.GetComponent<Item>().SetAppearTime(APPEAR_TIME);
				return;
			}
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

	/// <summary>
	/// The picked coins went to the player as they were picked; this keeps them in the save.
	/// </summary>
	public void SavePickedCoins()
	{
		Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();
	}
}
