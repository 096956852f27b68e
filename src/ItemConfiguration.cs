using System.Collections;

/// <summary>
/// The items of Resources/Config/Item.xml. An in-game item is offered in the modes whose attribute (PVE, PVP)
/// is "1": in both it is shared. A before-game item has itemType BeforeGame. An item in no mode (the dropped
/// coins) is in no list.
/// </summary>
public class ItemConfiguration : Configuration
{
	private ArrayList beforeItemList = new ArrayList();

	public ItemConfiguration() : base(ConfigType.Item)
	{
		foreach (Definition def in definitions)
		{
			if (GetItemType(def) == ItemType.BeforeGame)
			{
				beforeItemList.Add(def);
			}
		}
	}

	public ArrayList BeforeItemList
	{
		get { return beforeItemList; }
	}

	public ArrayList GetSharedInGameItemList()
	{
		return GetInGameItemList(true, true);
	}

	public ArrayList GetPVEInGameItemList()
	{
		return GetInGameItemList(true, false);
	}

	public ArrayList GetPVPInGameItemList()
	{
		return GetInGameItemList(false, true);
	}

	/// <summary>
	/// The items that a fallen enemy may drop: those with a dropRate, in file order.
	/// </summary>
	public ArrayList GetDropItemList()
	{
		ArrayList list = new ArrayList();
		foreach (Definition def in definitions)
		{
			if (def.GetAttributeValue("dropRate") != null)
			{
				list.Add(def);
			}
		}
		return list;
	}

	private ArrayList GetInGameItemList(bool pve, bool pvp)
	{
		ArrayList list = new ArrayList();
		foreach (Definition def in definitions)
		{
			if (GetItemType(def) == ItemType.InGame &&
				(def.GetAttributeValue("PVE") == "1") == pve &&
				(def.GetAttributeValue("PVP") == "1") == pvp)
			{
				list.Add(def);
			}
		}
		return list;
	}

	private ItemType GetItemType(Definition def)
	{
		string itemType = def.GetAttributeValue("itemType");
		return (ItemType)System.Enum.Parse(typeof(ItemType), itemType == null ? "0" : itemType);
	}
}
