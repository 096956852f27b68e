/*
 * Drives one dungeon selection icon. setupIcon reads a dungeon definition's name, on and off
 * sprites and coming-soon flag. ChangeIcon sets the glow, lock, collider and button from the
 * selected profile's unlock state. A click opens the dungeon popup, and confirming it reruns
 * ChangeIcon as selected. setupIcon has to run before ChangeIcon or OnClick, because both read the
 * dungeonID and sprite names it stores.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using System.Collections;

public class DungeonIcon : MonoBehaviour 
{
	public UISprite iconImage;
	public UISprite glowImage;
	public UISprite lockImage;
	public UILabel nameLabel;
	private	string		iconOnSpriteName = string.Empty;
	private	string		iconOffSpriteName = string.Empty;
	private int			dungeonID=1;
	
	private BuyUnit		buyUnit;
	private int			unlockPrice;
	
	private UserProfileManager userProfileMgr;
	
	/// <summary>
	/// Set only when the definition has a ComingSoon attribute; once true, ChangeIcon shows a plain
	/// icon that takes no clicks.
	/// </summary>
	bool comingSoon;
	
	void Start()
	{
		userProfileMgr = Manager.UserProfileManager;
	}
	
	public void setupIcon(Definition def ,int dIndex)
	{
		if(def.AttributeMap[ "ComingSoon" ] != null)
		{
			comingSoon = bool.Parse(def.GetAttributeValue("ComingSoon"));
		}
		
		buyUnit =(BuyUnit)Enum.Parse( typeof(BuyUnit), def.GetAttributeValue("buyUnit") );
		unlockPrice = int.Parse( def.GetAttributeValue("unlockPrice") );
		
		
		nameLabel.text = Localization.instance.Get(def.GetAttributeValue("DisplayName"));
		iconOnSpriteName = def.GetAttributeValue("icon_on");
		iconOffSpriteName= def.GetAttributeValue("icon_off");
		iconImage.spriteName = iconOnSpriteName;
		dungeonID = def.Id;
		
		// Fetched here as well as in Start, so the field is filled even when setupIcon runs before
		// Start.
		userProfileMgr = Manager.UserProfileManager;
	}
	
	public void ChangeIcon(bool isSelected,bool isFutureDungeon)
	{
		UIImageButton button = GetComponent<UIImageButton>();

		bool lockIt = !Manager.UserProfileManager.GetSelectedProfile().IsDungeonUnlocked( dungeonID );

		if(comingSoon)
		{
			glowImage.enabled = false;
			collider.enabled = false;
			lockImage.enabled = false;
			button.enabled = false;
			iconImage.spriteName = iconOnSpriteName;
			return;
		}

		if(isSelected)
		{
			glowImage.enabled = true;
			collider.enabled = lockIt;
			button.enabled = lockIt;
			lockImage.enabled = lockIt;
			
			if(lockIt == true)
			{
				button.normalSprite = iconOffSpriteName;
				
				button.hoverSprite = iconOnSpriteName;
				button.pressedSprite = iconOnSpriteName;
				
				iconImage.spriteName = iconOffSpriteName;
			}
			else
			{
				iconImage.spriteName = iconOnSpriteName;
			}
		}
		else
		{
			// Unselected icons never take clicks; the lock shows for a locked dungeon or one the
			// caller marks as future.
			lockImage.enabled = lockIt || isFutureDungeon;
			glowImage.enabled = false;
			collider.enabled = false;
			button.enabled = false;
			iconImage.spriteName = iconOffSpriteName;
		}
	}
	
	public void OnClick()
	{		
		Definition def = Manager.DungeonConfig.getDungeonSetting(dungeonID);
		// Copies the attribute map, so adding the dungeon ID for the popup leaves the shared
		// definition unchanged.
		Hashtable table = new Hashtable(def.AttributeMap);
		table[DungeonPopup.KEY_DUNGEON_ID] = dungeonID;
		Manager.PopupManager.ShowPopup(PopupType.Dungeon,ConfirmBuy,table);
	}
	
	public void ConfirmBuy(PopupResponse response)
	{
		if(response== PopupResponse.Confirm)
		{
			// Re-evaluates the icon as selected, so a dungeon unlocked by the purchase loses its
			// lock and collider.
			ChangeIcon(true,false);
		}
	}
	
}
