/*
 * Drives one shop row for buying or levelling up a unit, hero, skill or item. SetupButton must run
 * first: it stores the configuration, definition and starting level, swaps in the profile's saved
 * level when UpgradeManager.AutoUnlock returns true, and then calls RefreshButton. RefreshButton
 * recomputes the price, the currency and the lock, max-level and not-enough-cash flags from the
 * definition, the level row and the player's furthest stage. OnClick refreshes again before it
 * acts on those flags. Confirming the upgrade popup either upgrades through ClickUpgrade or, when
 * funds are short, opens a warning popup and then a shop popup.
 */
using UnityEngine;
using System.Collections;

public class UpgradeButton : MonoBehaviour
{
    /// <summary>
    /// Attribute keys read from definitions and level rows. The value under KEY_UPGRADE_PRICE may
    /// be the literal "Max" instead of a number.
    /// </summary>
    private const string KEY_BUY_UNIT = "buyUnit";
    private const string KEY_UPGRADE_PRICE = "upgradePrice";
    private const string KEY_UNLOCK_LEVEL = "unlockLevel";
    private const string KEY_UNLOCK_PRICE = "unlockPrice";

    /// <summary>
    /// Set by the owning tab. Only OnWarningPopupClose invokes it, passing the row's currency.
    /// </summary>
    public PurchaseHandler OnNotEnoughCash;

    /// <summary>
    /// Set by SetupButton. It chooses the Buy or Level layout, the icon background colour and which
    /// UpgradeManager rules apply.
    /// </summary>
    private PurchaseType purType;
    /// <summary>
    /// Currency parsed in RefreshButton. Later it picks the not-enough wording and which shop popup
    /// opens.
    /// </summary>
    private BuyUnit buyUnit;
    /// <summary>
    /// All three flags are cleared and recomputed on every RefreshButton, so they describe the
    /// state at the last refresh only.
    /// </summary>
    protected bool notEnoughCash = false;
    protected bool isLocked = false;
    protected bool isMaxLevel = false;
    /// <summary>
    /// Kept so ConfirmUpgrade can set SkipAnimation on it before showing the not-enough popup.
    /// </summary>
    private UpgradePopup upgradePopup;
    private UpgradeManager upgradeMgr;
    /// <summary>
    /// The title's designed position, captured in Awake. Level rows put it back after the Buy
    /// layout has moved the title to y = 0.
    /// </summary>
    private Vector3 titlePosition;

    protected Configuration config;
    protected Definition def;
    /// <summary>
    /// Level shown on the row. Items are forced to 0, -1 takes the Buy layout, and ClickUpgrade
    /// overwrites it with the profile's level after a successful upgrade.
    /// </summary>
    protected int currentLevel;

    protected UITabHost tabHost;
    protected UIPanel buttonHolder;
    [SerializeField] protected UISysFontLabel buttonLabel;
    [SerializeField] protected UISysFontLabel levelLabel;
    [SerializeField] protected UISprite buyUnitSprite;
    [SerializeField] protected UISysFontLabel buyAmountLabel;
    [SerializeField] protected UISprite lockedIcon;
    [SerializeField] protected UISysFontLabel unlockMsg;
    [SerializeField] protected UISprite darkBg;
    [SerializeField] protected UISprite upgradeIcon;
    [SerializeField] protected UISprite upgradeIconBG;
    [SerializeField] protected UISysFontLabel upgradeTitle;
    [SerializeField] protected UIImageButton upgradeButton;
	[SerializeField] protected UISysFontLabel newLabel;
    public delegate void PurchaseHandler(BuyUnit uType);

    // Use this for initialization
    public void Awake()
    {
        upgradeMgr = Manager.UpgradeManager;
        // Captured before any RefreshButton can move the title, so the original position survives
        // later layout changes.
        titlePosition = upgradeTitle.transform.localPosition;
    }

    public virtual void SetupButton(UIPanel buttonHolder, PurchaseType type, Configuration config, Definition def, int currentLevel)
    {
        // Found by walking up the parents. ClickUpgrade uses it without a null check, while the
        // shop-close handler checks first.
        tabHost = NGUITools.FindInParents<UITabHost>(this.gameObject);
        this.buttonHolder = buttonHolder;
        purType = type;
        this.config = config;
        this.def = def;
        // Items always start at level 0, whatever level the caller passes.
        if (purType == PurchaseType.Item)
        {
            this.currentLevel = 0;
        }
        else
        {
            this.currentLevel = currentLevel;   
        }
        
        // Renames the row's parent from the purchase type and key; for example, type Hero with key
        // K gives "Hero_K".
        transform.parent.name = type + "_" + def.Key;
        // 자동해금해주는 아이템이면 유저가 가지고있는 정보를 보여줌
        if (Manager.UpgradeManager.AutoUnlock(purType, config, def) == true)
            this.currentLevel = int.Parse(Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum);

        // Removes the UIPanel component from the row's parent, so the row's widgets are left to an
        // enclosing panel.
        Destroy(gameObject.transform.parent.GetComponent<UIPanel>());

        RefreshButton();
    }

    public virtual void RefreshButton()
    {
        // Reset first so a row that was locked, maxed or short of cash can change state on this
        // refresh.
        notEnoughCash = false;
        isLocked = false;
        isMaxLevel = false;
        buyAmountLabel.color = new Color(1, 1, 1, 1);

        Localization locInstance = Localization.instance;
        buttonLabel.Text = locInstance.Get("txt_LevelUp");

        // Defaults come from the definition. A missing currency becomes "0", which Enum.Parse
        // reads as the BuyUnit with value 0, and a missing unlock price becomes 0. A level row
        // below can override both.
        string strBuyUnit = def.AttributeMap[KEY_BUY_UNIT] == null ? "0" : def.AttributeMap[KEY_BUY_UNIT].ToString();
        int price = def.AttributeMap[KEY_UNLOCK_PRICE] == null ? 0 : int.Parse(def.AttributeMap[KEY_UNLOCK_PRICE].ToString());
        // ld is null when the configuration has no row for this key and level. A null ld also
        // sends the row to the Buy layout.
        ObjectLevelDefinition ld = config.GetSpecificLevel(def.Key, currentLevel);
        
        // Level -1 and items take the "Buy" layout: no level text, and the title is moved to
        // vertical centre; a level row puts the title back in its place.
        if (ld != null && currentLevel != -1 && purType != PurchaseType.Item)
        {
            upgradeTitle.transform.localPosition = titlePosition;
            levelLabel.Text = locInstance.Get("txt_Level") + " " + currentLevel;
            strBuyUnit = ld.GetAttributeValue(KEY_BUY_UNIT);

            // A "Max" price keeps the definition's unlock price. The max-level check further down
            // then replaces the price label.
            if (!ld.GetAttributeValue(KEY_UPGRADE_PRICE).Equals("Max"))
            {
                price = int.Parse(ld.GetAttributeValue(KEY_UPGRADE_PRICE));
            }
        }
        else
        {
            levelLabel.Text = " ";
            Vector3 pos = upgradeTitle.transform.localPosition;
            pos.y = 0.0f;
            upgradeTitle.transform.localPosition = pos;

            buttonLabel.Text = locInstance.Get("txt_Buy");
        }

        // Enum.Parse accepts a BuyUnit name or a number and throws on anything else.
        buyUnit = (BuyUnit)System.Enum.Parse(typeof(BuyUnit), strBuyUnit);
        buyUnitSprite.enabled = true;
        buyAmountLabel.Text = price.ToString();

        UserProfile user = Manager.UserProfileManager.GetSelectedProfile();

        // The player's level is the stage level of the last stage reached in the last dungeon
        // reached.
        int lastDungeon = user.GetLastDungeon();
        int lastStage = user.GetLastStage(lastDungeon);
        int userLevel = Manager.DungeonConfig.GetStageLevel(lastDungeon, lastStage);

        // isLocked 체크
        if (Manager.UpgradeManager.NextUnlockLevel(purType, def) > userLevel)
        {
            // Locked when the next unlock level exceeds the player's level. For example, unlock
            // level 12 with the player at level 10 shows the lock text, a message formatted with
            // 12 and a dark grey price.
            isLocked = true;
            buyAmountLabel.Text = locInstance.Get("txt_Lock");
            unlockMsg.enabled = true;
            int unlockLevel = Manager.UpgradeManager.NextUnlockLevel(purType, def);
            unlockMsg.Text = string.Format(locInstance.Get("txt_LockMsg"), unlockLevel);
            buyAmountLabel.color = new Color(0.2f,0.2f,0.2f, 1.0f);
        }
        else
        {
            unlockMsg.enabled = false;

            int notificationLevel = user.UnlockNotificationLevel;
            if (userLevel != 1 && def.AttributeMap[KEY_UNLOCK_LEVEL] != null &&
                int.Parse(def.GetAttributeValue(KEY_UNLOCK_LEVEL)) == userLevel)
            {
                // The "new" badge shows only when the definition's unlock level equals the
                // player's level exactly, and never at player level 1.
                newLabel.enabled = true;
            }
            else {
                newLabel.enabled = false;
            }
        }
        lockedIcon.enabled = isLocked;

        // darkBg is optional in the prefab. When it is present, locked rows hide their title,
        // level, icon and labels under an 80% black overlay, and the new badge is hidden whatever
        // was decided above.
        if (darkBg != null)
        {
            darkBg.enabled = isLocked;
            upgradeTitle.enabled = !isLocked;
            levelLabel.enabled = !isLocked;
            upgradeIcon.enabled = !isLocked;
            buttonLabel.enabled = !isLocked;
            buyAmountLabel.enabled = !isLocked;
            darkBg.color = new Color(0, 0, 0, 0.8f);
            newLabel.enabled = false;
		}

		// Max level when the level is past the last level row (5 rows and level 6, for example) or
		// when the current row's price is "Max". A row whose LevelNum is "-1" never counts as max.
		if (def.LevelArray.Count < currentLevel || (ld != null && ld.LevelNum != "-1" && ld.GetAttributeValue(KEY_UPGRADE_PRICE).Equals("Max")))
        {
            isMaxLevel = true;
            buyAmountLabel.Text = locInstance.Get("txt_Max");
            buttonLabel.Text = locInstance.Get("txt_MaxLevel");
            buyUnitSprite.enabled = false;
        }

        upgradeIcon.spriteName = (string)def.AttributeMap["icon"];
        upgradeIcon.MakePixelPerfect();
        upgradeTitle.Text = locInstance.Get(def.GetAttributeValue("name"));

        // Coins compare against the player's coins; any other currency compares against gems.
        int userBuy = buyUnit == BuyUnit.Coins ? user.Coins : user.Gems;
        // notEnoughCash can be set on locked or maxed rows too, but only purchasable rows turn the
        // price red.
        if (userBuy < price)
        {
            notEnoughCash = true;
            if (!isMaxLevel && !isLocked)
            {
                buyAmountLabel.color = Color.red;
            }
        }

        // Unity's bool conversion is false when the sprite is unassigned or destroyed. Purchase
        // types not listed keep whatever colour the sprite already had.
        if (upgradeIconBG)
        {
            if (purType == PurchaseType.AutoHero || purType == PurchaseType.Base || purType == PurchaseType.Hero || purType == PurchaseType.Unit)
            {
                upgradeIconBG.color = UpgradeManager.COLOR_UNIT_ICON;
            }
            else if (purType == PurchaseType.SpecialSkill)
            {
                upgradeIconBG.color = UpgradeManager.COLOR_SKILL_ICON;
            }
            else if (purType == PurchaseType.Item)
            {
                upgradeIconBG.color = UpgradeManager.COLOR_ITEM_ICON;
            }
            else if (purType == PurchaseType.Support)
            {
                upgradeIconBG.color = UpgradeManager.COLOR_OTHER_ICON;
            }
        }
    }

    /// <summary>
    /// Refreshes first so the flags match the current wallet and progress, then ignores locked or
    /// maxed rows. Otherwise it opens the upgrade popup with the configuration and definition, and
    /// ConfirmUpgrade receives its result.
    /// </summary>
    void OnClick()
    {
        RefreshButton();

        if (isLocked || isMaxLevel)
            return;

        if (notEnoughCash && !isMaxLevel)
        {
            Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);

            Hashtable table = new Hashtable();
            table.Add("Configuration", config);
            table.Add("Definition", def);
            upgradePopup = (UpgradePopup)Manager.PopupManager.ShowPopup(PopupType.Upgrade, ConfirmUpgrade, table);
        }
        else
        {
            Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);

            Hashtable table = new Hashtable();
            table.Add("Configuration", config);
            table.Add("Definition", def);
            upgradePopup = (UpgradePopup)Manager.PopupManager.ShowPopup(PopupType.Upgrade, ConfirmUpgrade, table);
        }
    }
    /// <summary>
    /// Locked rows show no info. The popup category comes from the first attribute the definition
    /// has, in order: unitType, itemType, owner, otherwise Other.
    /// </summary>
    public virtual void OnClickIcon(){
        if(isLocked)
            return;
        
        Localization locInstance = Localization.instance;

        Hashtable parameters = new Hashtable();
        UpgradeManager.UpgradeType upType = UpgradeManager.UpgradeType.Other;
        if (def.AttributeMap["unitType"] != null)
        {
            upType = UpgradeManager.UpgradeType.Unit;
        }
        else if (def.AttributeMap["itemType"] != null)
        {
            upType = UpgradeManager.UpgradeType.Item;
        }
        else if (def.AttributeMap["owner"] != null)
        {
            upType = UpgradeManager.UpgradeType.Skill;
        }
        else {
            upType = UpgradeManager.UpgradeType.Other;
        }
        parameters.Add("UpgradeType", upType);
        parameters.Add("Image", def.AttributeMap["icon"]);
        parameters.Add("Message", locInstance.Get((string)def.AttributeMap["Description"]));
		parameters.Add("Title", locInstance.Get((string)def.AttributeMap["name"]));
        // The popup receives the string "False" for its confirm-button flag, so only a close path
        // remains.
        parameters.Add("ConfirmButtonVisible", "False");
        Manager.PopupManager.ShowPopup(PopupType.Info, null, parameters);

        Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);
    }

    public virtual void ClickUpgrade()
    {
        // Read before the upgrade so the analytics event can log "before>after"; for example,
        // level 3 to 4 logs "3>4".
        int preLevel = int.Parse(  Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum );

        // Everything below runs only when UpgradeManager.Upgrade returns true, so a failed upgrade
        // leaves currentLevel and the tab untouched.
        if (upgradeMgr.Upgrade(purType, config, def.Key) == true)
        {
            // 첫번째 히어로 업그레이드 체크
            if (purType == PurchaseType.Hero)
            {
                Manager.M2Wrapper.CompleteAction("1stUpgradeHero");
            }

            // Re-read from the profile rather than incremented, so the row follows whatever level
            // the upgrade stored.
            currentLevel = int.Parse(Manager.UserProfileManager.GetSelectedProfile().GetCurrectLevel(config, def.Key).LevelNum);

            // Refreshes the whole current tab, not just this row, because one purchase changes the
            // cash state of every row. tabHost must be non-null here.
            tabHost.CurrentTab.RefreshTab(false);
            Manager.Audio.SoundControl.PlaySFX(0);

            // Muneris
            Muneris.LogEventParams("[" + Manager.UserProfileManager.GetSelectedProfile().GameMode + "] Upgrade " + System.Enum.GetName(typeof(PurchaseType), purType),
                "ID", def.Key,
                "ToLevel", def.Key + ":" + currentLevel,
                def.Key, preLevel + ">" + currentLevel);
        }
    }

    /// <summary>
    /// Only Confirm acts. It relies on notEnoughCash from the refresh that OnClick ran just before
    /// opening this popup.
    /// </summary>
    void ConfirmUpgrade(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Close:
                break;
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Confirm:
                {
                    if (notEnoughCash)
                    {
                        // The upgrade popup's animation is skipped, then a message popup opens
                        // with gem or coin wording chosen by buyUnit.
                        upgradePopup.SkipAnimation = true;
                        Hashtable table = new Hashtable();
                        if (buyUnit == BuyUnit.Gems)
                        {
                            table.Add("Title", Localization.instance.Get("txt_NotEnoughGemsTitle"));
                            table.Add("Message", Localization.instance.Get("txt_NotEnoughGemsMsg"));
                        }
                        else
                        {
                            table.Add("Title", Localization.instance.Get("txt_NotEnoughCoinTitle"));
                            table.Add("Message", Localization.instance.Get("txt_NotEnoughCoinMsg"));
                        }

                        // Both button labels are a single space and the close button is hidden.
                        // The answer arrives in OnNotEnoughPopupClose.
                        table.Add("ConfirmButtonLabel", " ");
                        table.Add("CancelButtonLabel", " ");
                        table.Add("CloseButtonVisible", "false");
                        table.Add("PopupIcon", "icon_caution");
                        Manager.PopupManager.ShowPopup(PopupType.Message, OnNotEnoughPopupClose, table);
                    }
                    else
                    {
                        ClickUpgrade();
                    }
                }
                break;
            default:
                break;
        }
    }
    public void OnNotEnoughPopupClose(PopupResponse response)
    {
        // Only Confirm moves on: coins open the Shop popup and any other currency opens the
        // Transfer popup, and both report back to OnShopPopupClose.
        if (response == PopupResponse.Confirm)
        {
            // 상점이동 
            if (buyUnit == BuyUnit.Coins)
            {
                Manager.PopupManager.ShowPopup(PopupType.Shop, OnShopPopupClose, null);
            }
            else
            {
                Manager.PopupManager.ShowPopup(PopupType.Transfer, OnShopPopupClose, null);
            }
        }
    }
    public void OnShopPopupClose(PopupResponse response)
    {
        // Confirm and Close refresh the current tab so prices and cash colours are recomputed
        // after a possible purchase. Cancel changes nothing.
        switch (response)
        {
            case PopupResponse.Confirm:
                {
                    if(tabHost != null)
                        tabHost.RefreshCurrentTab();
                    break;
                }
            case PopupResponse.Cancel:
                break;
            case PopupResponse.Close:
                {
                    if(tabHost != null)
                        tabHost.RefreshCurrentTab();
                    break;
                }
        }
    }
    /// <summary>
    /// Builds a one-button message popup whose wording depends on the currency sprite's name, with
    /// the result handled by OnWarningPopupClose.
    /// </summary>
    private void ShowWarningPopup()
    {
        Localization locInstance = Localization.instance;

        Hashtable table = new Hashtable();
        if (buyUnitSprite.spriteName == "icon_gems")
        {
            table.Add("Title", locInstance.Get("txt_NotEnoughCoinTitle"));
            table.Add("Message", locInstance.Get("txt_NotEnoughCoinMsg"));
        }
        else
        {
            table.Add("Title", locInstance.Get("txt_NotEnoughGemsTitle"));
            table.Add("Message", locInstance.Get("txt_NotEnoughGemsMsg"));
        }
        table.Add("PopupIcon", "icon_caution");
        table.Add("ConfirmButtonLabel", " ");
        table.Add("CancelButtonVisible", "False");

        Manager.PopupManager.ShowPopup(PopupType.Message, OnWarningPopupClose, table);
    }
    public void OnWarningPopupClose(PopupResponse response)
    {
        // Forwards the currency only on Confirm and only when a listener has been assigned.
        if (response == PopupResponse.Confirm && OnNotEnoughCash != null)
            OnNotEnoughCash.Invoke(buyUnit);
    }
}
