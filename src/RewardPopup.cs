/*
 * Declares keys, indexes and fields for a reward popup. Its only behaviour is reporting the
 * inherited popupType value as its type.
 */
using UnityEngine;

public class RewardPopup : BasicPopup {
	public const string KEY_REWARDED_ITEM = "RewardedItem";

	public const int INDEX_REWARD_ICON = 0;
	public const int INDEX_REWARD_QTY = 1;
	
	[SerializeField]
	private UILabel bottomMessage;
	
	[SerializeField]
	private Transform itemPanel;
	[SerializeField]
	private GameObject itemPrefab;
	
	private int ITEM_PANEL_WIDTH = 350;	// px
	
	private Definition def;
	private Configuration config;

	public override PopupType GetPopupType() {
		return popupType;
	} 
}
