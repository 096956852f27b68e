using UnityEngine;

/// <summary>
/// The battle's items as the coin item counts them: its collected coins are the picked coins the result shows.
/// </summary>
public class ItemManager : MonoBehaviour
{
	public int CollectedCoin
	{
		get { return GetComponent<DropItemsManager>().CollectedCoins; }
		set { GetComponent<DropItemsManager>().CollectedCoins = value; }
	}
}
