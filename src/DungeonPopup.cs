/*
 * Confirm popup for unlocking a dungeon. On top of the base layout it reads the currency, price
 * and dungeon id from the attributes. A confirm click charges the price through UpgradeManager and
 * records the unlock in the selected hero's profile list, then sends the usual Confirm response
 * and hides.
 */
using UnityEngine;
using System.Collections;

public class DungeonPopup : BasicPopup
{ 
    [SerializeField] private TweenScale animationObject;
    [SerializeField] private UISprite screenPlane;
    [SerializeField] private UISprite dungeonIcon;
    [SerializeField] private UISprite unitIcon;
    [SerializeField] private UILabel nameLabel;
    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private UILabel priceLabel;
    [SerializeField] private UILabel messageLabel;
    [SerializeField] private UIEnhancedImageButton buyButton;
    [SerializeField] private UILabel buyButtonLabel;
    
    private const string KEY_BUY_UNIT = "buyUnit";
    private const string KEY_UPGRADE_PRICE = "unlockPrice";
    public const string KEY_DUNGEON_ID = "DungeonID";
	Definition def;
	           
	Configuration config;

	int dungeonID = 1;
	
    int unlockPrice;
	
	private BuyUnit buyUnit = BuyUnit.Gems;
	
	bool isLocked;
	bool comingSoon;
    
	UserProfileManager userProfileMgr;

    public override PopupType GetPopupType()
	{
		return PopupType.Dungeon;
	}
	
    public override void SetupUI(Hashtable pAttributeHash)
	{
		base.SetupUI(pAttributeHash);
		// All three keys are required: buyUnit must name a BuyUnit member exactly (the parse is
		// case-sensitive), unlockPrice must be an int string, and DungeonID must be a boxed int.
		buyUnit = (BuyUnit)System.Enum.Parse(typeof(BuyUnit), (string)pAttributeHash[KEY_BUY_UNIT]);
		unlockPrice = int.Parse((string)pAttributeHash[KEY_UPGRADE_PRICE]);
		dungeonID = (int)pAttributeHash[KEY_DUNGEON_ID];
		priceLabel.text = unlockPrice.ToString();
	}

    public override void OnClickConfirm(GameObject go)
	{
		if ( !confirmBtnGO.active || !confirmBtnGO.collider.enabled)
			return;
		if ( isReady && isShowing )
		{
			// The unlock runs before the handler is told Confirm, so the handler sees the purchase
			// already applied.
			UnlockDungeon();
			if ( responseHandler != null ) 
				responseHandler(PopupResponse.Confirm);

			Manager.PopupManager.HidePopup(showTicket);
		}
	}
	
	
    public void UnlockDungeon()
	{
		if ( isLocked )
			return;
		
		// A negative returned balance is treated as a failed charge and undone by purchasing the
		// negated price. The unlock is recorded only when the balance stays at zero or above.
		int balance = Manager.UpgradeManager.Purchase(buyUnit, unlockPrice);
		if ( balance < 0 )
		{
			// charge failed due to insufficient unit.
			Manager.UpgradeManager.Purchase(buyUnit, -unlockPrice);
		}
		else
		{
			// The profile key joins the selected hero and KEY_DUNGEON_UNLOCK with an underscore,
			// so unlocks are kept per hero.
			Manager.UserProfileManager.AddListConfig(Manager.UserProfileManager.GetSelectedHero() + "_" + UserProfileManager.KEY_DUNGEON_UNLOCK, dungeonID.ToString());
		}
	}
}
