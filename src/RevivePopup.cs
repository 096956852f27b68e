/*
 * Fills the revive offer popup with button labels, coin and potion counts, a subtitle and a
 * centred row of picked item icons, then marks the popup ready.
 */
using UnityEngine;
using System.Collections;

public class RevivePopup : BasicPopup {
	[SerializeField]
	private UILabel coinNum;
	[SerializeField]
	private UILabel gemNum;
	[SerializeField]
	private Transform itemPanel;
	[SerializeField]
	private UISprite iconPrefab;
	[SerializeField]
	private UILabel subTitle;
	
	private Definition def;
	private Configuration config;
	
	private int iconScale = 56;

	public override void SetupUI(Hashtable pAttributeHash) {
		base.SetupUI(pAttributeHash);
		
		if(pAttributeHash.ContainsKey(ATTKEY_POPUP_YES_BTN_LABLE)) {
			confirmButtonLabel.text = (string) pAttributeHash[ATTKEY_POPUP_YES_BTN_LABLE];
			// With a yes label, the cancel button shows with blank text unless a no label follows.
			// The close button is always hidden.
			cancelBtnGO.gameObject.active = true;
			cancelButtonLabel.text = " ";
		}
		
		closeBtnGO.gameObject.SetActiveRecursively(false);
		
		if(pAttributeHash.ContainsKey(ATTKEY_POPUP_NO_BTN_LABLE)) {
			cancelBtnGO.gameObject.active = true;
			cancelButtonLabel.text = (string) pAttributeHash[ATTKEY_POPUP_NO_BTN_LABLE];
		}
		
		if(pAttributeHash.ContainsKey("PickedCoinNum")) {
		    coinNum.text = " x " + (string)pAttributeHash["PickedCoinNum"];
        }
		
		if(pAttributeHash.ContainsKey(ATTKEY_POPUP_SUBTITLE)) {
			subTitle.text = (string) pAttributeHash[ATTKEY_POPUP_SUBTITLE];
		}

		
		if(pAttributeHash.ContainsKey("revivePotionQty")) {
		    // The potion count is concatenated as it is, so any value type works here. The coin
		    // count, by contrast, must be a string.
		    gemNum.text = " x " + pAttributeHash["revivePotionQty"];
        }
		
		if(pAttributeHash.ContainsKey("PickedItemIcons")) {
			string[] iconNames = ((string) pAttributeHash["PickedItemIcons"]).Split(',');
			// Icons sit 64 apart, centred on 0. Three icons start at -64 and land at -64, 0 and
			// 64.
			int xPos = (-32) * (iconNames.Length - 1);
			
			
			for(int i = 0; i < iconNames.Length; ++i) {
				UISprite icon = ((UISprite) Instantiate(iconPrefab));
				
				icon.spriteName = iconNames[i];
				icon.MakePixelPerfect();
				
				Transform tr = icon.transform;
				tr.parent = itemPanel;
				
				// Width becomes 56 and height keeps the aspect of the current scale, so a 112 by
				// 80 icon becomes 56 by 40.
				tr.localScale = new Vector3(iconScale, tr.localScale.y * (iconScale / tr.localScale.x), 1f);
				tr.localPosition = new Vector3(xPos, 0, 1f);
				
				xPos += 64;
			}
		}
		
		
		isReady = true;
	}
}
