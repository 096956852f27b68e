/*
 * Connects the game to the Muneris service: it switches banner ads per scene, polls for credit
 * messages, shows offer and takeover screens, reads banner entries from the cargo JSON, and runs
 * package purchases. Credits from messages pass through UserProfileManager.CachedCoins and
 * CachedMsg, and GetCredits then grants them through UpgradeManager.Purchase and shows a popup. A
 * purchase starts in PurchasePackage, which opens a loading popup kept in loadingPopup. The
 * onPurchaseSucceeded, onPurchaseFailed and onPurchaseCancelled methods close that popup and log
 * the outcome. The static isShowedTackover flag is shared by every M2TakeoverDelegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class M2Wrapper : MonoBehaviour {
 
  /// <summary>
  /// Read and set by M2TakeoverDelegate.ShouldShowTakeover. It starts false, and nothing in this
  /// class sets it back, so that check returns true at most once per run unless other code resets
  /// the flag.
  /// </summary>
  public static bool isShowedTackover = false;
  
  /// <summary>
  /// Every banner entry in the cargo JSON must carry both of these keys. LoadAdvBanner copies
  /// exactly these two into each stored entry, and GetAdvBanner hands them back.
  /// </summary>
  public const string KEY_BANNER_URL = "url";
  public const string KEY_BANNER_IMG_URL = "imgUrl";
  /// <summary>
  /// Filled by LoadAdvBanner and replaced on each call. It is null until the first call, and
  /// GetAdvBanner treats null the same as empty.
  /// </summary>
  private List<Dictionary<string, string>> advBanner;
  /// <summary>
  /// Start and PurchasePackage dereference this, so it must be assigned before either runs.
  /// </summary>
  public Muneris munerisInstance;
  
  /// <summary>
  /// Listener passed to Muneris.ShowOffers. It handles the offer screen's takeover callbacks and
  /// any credit messages that come back from it.
  /// </summary>
  private class OfferDelegate : Muneris.MessageListener, Muneris.OfferListener, Muneris.TakeoverListener {
    
    public OfferDelegate() { }
    
    
    public void DidFailedToLoadTakeover()
    {
        Debug.LogError("Takeover load has failed");
    }
    public void DidFinishedLoadingTakeover()
    {
        Debug.Log("Takeover has finished loading");
    }
    public void OnDismissTakeover()
    {
        Debug.Log("Takeover has been dismissed");
    }
    /// <summary>
    /// Blocks takeovers while the player is in PlayGame, UpgradeMenu or any OP_Hero scene, and
    /// allows them in every other scene. Unlike M2TakeoverDelegate, this check does not consult
    /// isShowedTackover.
    /// </summary>
    public bool ShouldShowTakeover()
    {
        if (Manager.SceneManager.CurrentScene == Scene.PlayGame || Manager.SceneManager.CurrentScene == Scene.UpgradeMenu || Manager.SceneManager.CurrentScene == Scene.OP_Hero1 || Manager.SceneManager.CurrentScene == Scene.OP_Hero2 || Manager.SceneManager.CurrentScene == Scene.OP_Hero3)
        {
            return false;
        }
        
        return true;
    }

    public void OnMessagesFailed(string error)
    {
        Debug.LogError(error);
    }

    /// <summary>
    /// Each message with positive credits adds to CachedCoins and overwrites CachedMsg, then
    /// GetCredits runs for that message, so a batch of two credited messages gives two grants and
    /// two popups. The text uses txt_ReceivedGems when the reason is empty, otherwise
    /// txt_ReceivedCoinsFrom with the amount and the reason.
    /// </summary>
    public void OnMessagesReceived(Muneris.Message[] messages)
    {
        if (messages.Length == 0)
        {
            return;
        }

        foreach (Muneris.Message message in messages)
        {
            string text = message.GetText();
            string reason = message.GetReason();
            long amount = message.GetCredits();

            Debug.Log(">>> offer ** Muneris: OnMessagesRecived : " + amount);
            Debug.Log(">>> offer ** reason: " + reason);

            if (amount > 0) {
            Localization lang = Localization.instance;
            string msg;
            if (string.IsNullOrEmpty(reason))
            {
                msg = string.Format(lang.Get("txt_ReceivedGems"), amount);
            }
            else
            {
                  msg = string.Format(lang.Get("txt_ReceivedCoinsFrom"), amount, reason);
            }
            Manager.UserProfileManager.CachedMsg = msg;
            Manager.UserProfileManager.CachedCoins += (int)amount;
            }
            // This runs even when the amount is zero, which flushes any coins cached earlier.
            Manager.M2Wrapper.GetCredits();
        }

        
    }
  }

  /// <summary>
  /// Listener for banner loads from LoadBannerAds; it only logs.
  /// </summary>
  private class M2AdDelegate : Muneris.AdListener {
      public M2AdDelegate() { }

      public void OnBannerClosed()
      {
          Debug.Log("Banner closed");
      }

      public void OnBannerFailed(string error)
      {
          Debug.LogError("Banner ad failed to load: " + error);
      }

      public void OnBannerLoaded()
      {
          Debug.Log("Banner loaded");
      }
  }

  /// <summary>
  /// Grants whatever credits are cached and then clears the cache, so a second call grants nothing.
  /// The amount goes to Purchase negated: for example, 30 cached coins call Purchase(Coins, -30)
  /// and reset CachedCoins to 0. CachedMsg is shown but not cleared. With zero or negative cached
  /// coins nothing happens.
  /// </summary>
  public void GetCredits()
  {
    int credits = Manager.UserProfileManager.CachedCoins;
    if (credits > 0)
    {
        Manager.UpgradeManager.Purchase(BuyUnit.Coins, -credits);
        Manager.UserProfileManager.CachedCoins = 0;

        Localization lang = Localization.instance;
        Hashtable parameters = new Hashtable();
        parameters.Add("Title", lang.Get("txt_IAPSuccessTitle"));
        parameters.Add("Message", Manager.UserProfileManager.CachedMsg);
        parameters.Add("ConfirmButtonLabel", " ");
        parameters.Add("ConfirmButtonPosition", "0,-220");
        parameters.Add("CancelButtonVisible", "False");
        parameters.Add("CloseButtonVisible", "false");
        Manager.PopupManager.ShowPopup(PopupType.Message, null, parameters);
    }
  }

  /// <summary>
  /// Listener used by CheckMessages. It follows the same cache-then-GetCredits flow as
  /// OfferDelegate, but a non-empty reason becomes the popup text unchanged instead of being
  /// formatted into txt_ReceivedCoinsFrom.
  /// </summary>
  class M2MessageDelegate : Muneris.MessageListener
  {
      public void OnMessagesFailed(string error)
      {
          Debug.LogError(error);
      }

      public void OnMessagesReceived(Muneris.Message[] messages)
      {
          Debug.Log(">>> Muneris: OnMessagesRecived : "+messages.Length);
          if (messages.Length == 0)
          {
              return;
          }

          foreach (Muneris.Message message in messages)
          {
              string text = message.GetText();
              string reason = message.GetReason();
              long amount = message.GetCredits();

              Debug.Log("You have received " + amount + " | " + reason + "!");

              if (amount > 0)
              {
                  Localization lang = Localization.instance;
                  Debug.Log("OnMessageRecieved: You have received " + amount + " gems " + text + "!");
                  string msg;
                  if (string.IsNullOrEmpty(reason))
                  {
                    msg = string.Format(lang.Get("txt_ReceivedGems"), amount);
                  }
                  else
                  {
                      msg = reason;
                  }

                  Manager.UserProfileManager.CachedMsg = msg;
                  Manager.UserProfileManager.CachedCoins += (int)amount;
              }
              Manager.M2Wrapper.GetCredits();
          }
      }
  }

  private void Start()
  {
    // Points Muneris event delivery at this object; PurchasePackage repeats the assignment before
    // each purchase request.
    munerisInstance.eventMessageTarget = gameObject;
  }
  
  /// <summary>
  /// Banners are hidden in PlayGame, the three OP_Hero scenes, Tutorial and Title, and loaded in
  /// UserProfile, UpgradeMenu and Lobby. Title and the three banner scenes also poll for messages.
  /// Any other scene leaves the current ad state unchanged.
  /// </summary>
  public void LoadAdsWithScene(Scene targetScene)
  {
    switch (targetScene)
    {
      case Scene.PlayGame:
      HideBannerAds();
      break;
      case Scene.OP_Hero1:
      HideBannerAds();
      break;
      case Scene.OP_Hero2:
      HideBannerAds();
      break;
      case Scene.OP_Hero3:
      HideBannerAds();
      break;
      case Scene.Tutorial:
      HideBannerAds();
      break;
      case Scene.Title:
      HideBannerAds();
      CheckMessages();
      break;
      case Scene.UserProfile:
      LoadBannerAds();
      CheckMessages();
      break;
      case Scene.UpgradeMenu:
      LoadBannerAds();
      CheckMessages();
      break;
      case Scene.Lobby:
      LoadBannerAds();
      CheckMessages();
      break;
    }
  }
  
  /// <summary>
  /// Unity calls this with false when the app resumes. A featured takeover is requested only on
  /// resume in Title, Option, SelectionMenu or UpgradeMenu, and only when a random float from 0 to
  /// 10 exceeds 7, which happens on roughly three resumes in ten.
  /// </summary>
  private void OnApplicationPause(bool pause)
  {
    if(pause == false)
    {
      Debug.Log(">>>>> On Application Pause >>>>>: " + Manager.SceneManager.CurrentScene.ToString());
      if(Manager.SceneManager.CurrentScene == Scene.Title || 
        Manager.SceneManager.CurrentScene == Scene.Option || 
        Manager.SceneManager.CurrentScene == Scene.SelectionMenu || 
        Manager.SceneManager.CurrentScene == Scene.UpgradeMenu)
      {
        if(UnityEngine.Random.Range(0.0f, 10.0f) > 7.0f)
        {
          Debug.Log(">>>>> Call Load Feature Ads >>>>>");
          LoadFeaturedAds();
        }
      }
    }
  }
  
  /// <summary>
  /// The PlayerPrefs key named after the action acts as the guard, so each action name is reported
  /// to Muneris once per stored preferences; later calls with that name only log. The key shares
  /// PlayerPrefs with any other key of the same name.
  /// </summary>
  public void CompleteAction(string actionName)
  {
    Debug.Log(">>> M2: Complete Action: "+actionName);
    if(!PlayerPrefs.HasKey(actionName))
    {
      Debug.Log(">>> M2: Complete Action: Success!!!! "+actionName);
      PlayerPrefs.SetInt(actionName, 1);
      Muneris.CompleteAction(actionName);
    }
  }
  
  /// <summary>
  /// Requests only virtual-goods and incentivized messages, and a fresh M2MessageDelegate receives
  /// the results.
  /// </summary>
  public void CheckMessages()
  {
    Muneris.MessageType[] messageTypes = new Muneris.MessageType[]
      {
        Muneris.MessageType.VIRTUAL_GOODS,
        Muneris.MessageType.INCENTIVIZED
      };

    Muneris.CheckMessages(messageTypes, new M2MessageDelegate());
  }
  
  /// <summary>
  /// Picks a stored entry at random. The int overload of Random.Range excludes the upper bound, so
  /// with 3 entries the index is 0, 1 or 2. The stored dictionary itself is returned, so a caller
  /// that edits it changes the list. With no entries a new empty dictionary is returned.
  /// </summary>
  public Dictionary<string, string> GetAdvBanner()
  {
    if (advBanner != null && advBanner.Count > 0)
    {
      int index = UnityEngine.Random.Range(0, advBanner.Count);
      return advBanner[index];
    }

    return new Dictionary<string, string>();
  }
  
  /// <summary>
  /// Rebuilds advBanner from the cargo string; if GetCargo throws, the warning is logged and the
  /// list stays empty. The cargo must be a JSON object, and only its "advBanner" value is read,
  /// which must map ids to objects. For
  /// {"advBanner":{"a":{"url":"u1","imgUrl":"i1"},"b":{"url":"u2"},"c":5}}, "a" is stored, "b" is
  /// logged as missing a key and "c" is skipped silently.
  /// </summary>
  public void LoadAdvBanner()
  {
    Debug.Log("Load Banner....");
    string envar = string.Empty;
    try
    {
      envar = Muneris.GetCargo();
    }
    catch (Exception ex)
    {
      Debug.LogWarning("Fail to get Envar, " + ex.Message);
    }
    // The list is created before the cargo check, so after a failed or empty load GetAdvBanner
    // sees an empty list rather than old entries.
    advBanner = new List<Dictionary<string, string>>();
    if (envar != null && envar != string.Empty)
    {
      IDictionary deserializeDict = (IDictionary)Json.Deserialize(envar);
      foreach (string key in deserializeDict.Keys)
      {
        
        if (key == "advBanner")
        {
          IDictionary retDict = (IDictionary)deserializeDict[key];
          Dictionary<string, string> advDict = new Dictionary<string, string>();

          foreach (string s in retDict.Keys)
          {
            if (retDict[s] is IDictionary)
            {
              IDictionary innerDict = (IDictionary)retDict[s];
              if (innerDict.Contains(KEY_BANNER_URL) && innerDict.Contains(KEY_BANNER_IMG_URL))
              {
                advDict = new Dictionary<string, string>();
                // Both values are cast to string, so each must be a JSON string.
                advDict.Add(KEY_BANNER_URL, (string)innerDict[KEY_BANNER_URL]);
                advDict.Add(KEY_BANNER_IMG_URL, (string)innerDict[KEY_BANNER_IMG_URL]);
                advBanner.Add(advDict);
                Debug.Log("add banner id " + s + " : " + (string)innerDict[KEY_BANNER_URL] + " : " + (string)innerDict[KEY_BANNER_IMG_URL]);
              }
              else
              {
                Debug.Log("Banner id(" + s + ") url or imgUrl is missing, check envar setting");
              }
            }
          }
        }
      }
    }
  }
  
  public bool HasOffers()
  {
      return Muneris.HasOffers();
  }

  /// <summary>
  /// A new OfferDelegate handles each offer screen's callbacks.
  /// </summary>
  public void ShowOffers()
  {
    Debug.Log(">>>>>> M2Wrapper: ShowOffers");
    Muneris.ShowOffers(new OfferDelegate());
  }
  
  public void LoadBannerAds()
  {
    // Shows the "main" banner placement at the top centre. Load results only reach M2AdDelegate's
    // logs.
    Muneris.LoadAds("main", new M2AdDelegate(), Muneris.AdAlignment.TOP_CENTER);
  }

  public void HideBannerAds()
  {
    Muneris.CloseAds();
  }
  
  /// <summary>
  /// Requests the "featured" takeover; M2TakeoverDelegate.ShouldShowTakeover decides whether it
  /// appears.
  /// </summary>
  public void LoadFeaturedAds()
  {
    Debug.Log(">>>>> Call Load Feature Ads >>>>>");
    Muneris.LoadTakeover("featured", new M2TakeoverDelegate());
  }
  
  public void ShowMoreApps()
  {
    Muneris.ShowMoreApps();
  }
  
  public void ShowCustomerSupport()
  {
    Debug.Log("M2Wrapper: Show CS Support");
    Muneris.ShowCustomerSupport();
  }
  
  class M2TakeoverDelegate : Muneris.TakeoverListener {
    public void DidFailedToLoadTakeover()
    {
            Debug.LogError("Takeover load has failed");
    }

    public void DidFinishedLoadingTakeover()
    {
        Debug.Log("Takeover has finished loading");
    }

    public void OnDismissTakeover()
    {
        Debug.Log("Takeover has been dismissed");
    }

    /// <summary>
    /// Returns true only on the first call across all instances, setting the shared flag in that
    /// same call; every later call returns false.
    /// </summary>
    public bool ShouldShowTakeover()
    {
      Debug.Log("Takeover loaded: " + isShowedTackover);
      bool shouldShow = !isShowedTackover;
      if (!isShowedTackover)
      {
        isShowedTackover = true;
      }

      return shouldShow;
    }
  }

  
  /// <summary>
  /// Passes gemNum unchanged and coinNum negated to Purchase. The negated form is the one used
  /// elsewhere in this class when coins are granted.
  /// </summary>
  public void TransferGemToCoin(int gemNum, int coinNum)
  {
    Manager.UpgradeManager.Purchase(BuyUnit.Gems, gemNum);
    Manager.UpgradeManager.Purchase(BuyUnit.Coins, -coinNum);
  }
  
  /// <summary>
  /// Set by PurchasePackage and used by the three purchase result methods to close the loading
  /// popup. It is not cleared afterwards, so a later result hides the ticket of the last popup
  /// opened.
  /// </summary>
  private MessagePopup loadingPopup;
  /// <summary>
  /// Logs the request with the current stage level and the selected hero, opens the loading popup,
  /// then asks Muneris to buy. The result is expected through onPurchaseSucceeded, onPurchaseFailed
  /// or onPurchaseCancelled, and each of them closes the popup.
  /// </summary>
  public void PurchasePackage(string packageKey)
  {
    munerisInstance.eventMessageTarget = gameObject;
    Localization lang = Localization.instance;
    Hashtable parameters = new Hashtable();

    int stage = Manager.DungeonConfig.GetStageLevel(Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);

        Muneris.LogEventParams("[Shop] Buy package Request", 
            "ItemName", packageKey,
            "Stage", stage,
            "SelectedHero", Manager.UserProfileManager.GetSelectedProfile().HeroKey,
            "HeroLevel", Manager.UserProfileManager.GetSelectedProfile().HeroLevel
            );

          loadingPopup = (MessagePopup)Manager.PopupManager.ShowPopup(Manager.PopupConfig.GetMessageSettingHash("loadingIAP"));
          Muneris.RequestPurchase(packageKey);
  }

  public void onPurchaseSucceeded(string itemName)
  {
      Debug.Log(">>>> onPurchaseSucceeded: " + itemName);
      // Process your reward here

    if (loadingPopup != null)
    {
        Manager.PopupManager.HidePopup(loadingPopup.showTicket);
    }
    else
    {
        // When no loading popup was stored, any Message-type popup is force-hidden instead.
        Manager.PopupManager.ForceHidePopup(PopupType.Message);
    }

    // The package is looked up by the purchased item's internal key. Its unitType attribute must
    // match a BuyUnit name exactly and quantity must be an integer string, otherwise the parse
    // calls throw.
    Definition pkg = Manager.PackageConfig.GetDefinitionByInternalKey(itemName);
    BuyUnit BuyUnitType = (BuyUnit)System.Enum.Parse(typeof(BuyUnit), pkg.GetAttributeValue("unitType"));
    int quantity = int.Parse(pkg.GetAttributeValue("quantity"));

        // The negated quantity is granted in that unit; for example, a quantity of 50 with unit
        // Gems calls Purchase(Gems, -50).
        Manager.UpgradeManager.Purchase(BuyUnitType, -quantity);

    int stage = Manager.DungeonConfig.GetStageLevel(Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);

    Muneris.LogEventParams("[Shop] Buy package", 
      "ItemName", itemName,
      "Stage", stage,
      "SelectedHero", Manager.UserProfileManager.GetSelectedProfile().HeroKey,
      "HeroLevel", Manager.UserProfileManager.GetSelectedProfile().HeroLevel
           );


        // Running totals are stored as strings in the profile's key-pair config, and a missing key
        // counts as 0.
        string value = Manager.UserProfileManager.GetKeyPairConfig("PaidMoneyTotal");

        float prevTotalMoney = value!=null?float.Parse(value):0;
        string moneyStr = pkg.GetAttributeValue("price");
        // The first three characters of the price attribute are skipped and the rest is parsed as
        // a float. If that rest reads 4.99 and the stored total is 10.5, the saved total is 15.49.
        prevTotalMoney += float.Parse(moneyStr.Substring(3));

        Manager.UserProfileManager.AddKeyPairConfig("PaidMoneyTotal", prevTotalMoney.ToString());


        value = Manager.UserProfileManager.GetKeyPairConfig("PaidMoneyGainTotal");
        float prevTotalGain = value!=null?float.Parse(value):0;
        // Adds the package quantity; for example, a stored 100 plus 50 is saved as "150".
        prevTotalGain += quantity;

        Manager.UserProfileManager.AddKeyPairConfig("PaidMoneyGainTotal", prevTotalGain.ToString());

        Localization lang = Localization.instance;
    Hashtable parameters = new Hashtable();

    parameters.Add("Title", lang.Get("txt_IAPSuccessTitle"));
    // The success popup reports the quantity granted.
    string msg = string.Format(lang.Get("txt_IAPSuccessMsg"), quantity);
    parameters.Add("Message", msg);
    parameters.Add("ConfirmButtonLabel", " ");
    parameters.Add("CancelButtonVisible", "False");
    parameters.Add("CloseButtonVisible", "false");
    parameters.Add("PopupIcon", "icon_caution");
    parameters.Add("ConfirmButtonPosition", "0,-220");
    Manager.PopupManager.ShowPopup(PopupType.Message, null, parameters);
  }

  public void onPurchaseFailed(string itemName)
  {
      Debug.Log(">>>> onPurchaseFailed: " + itemName);
          if (loadingPopup != null)
          {
              Manager.PopupManager.HidePopup(loadingPopup.showTicket);
          }
          else
          {
              Manager.PopupManager.ForceHidePopup(PopupType.Message);
          }

          int stage = Manager.DungeonConfig.GetStageLevel(Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);

    Muneris.LogEventParams("[Shop] Buy package Fail", 
      "ItemName", itemName,
      "Stage", stage,
      "SelectedHero", Manager.UserProfileManager.GetSelectedProfile().HeroKey,
      "HeroLevel", Manager.UserProfileManager.GetSelectedProfile().HeroLevel
           );
    // Could be due to no internet connectivity, or cancellation of purchase window by user

    Localization lang = Localization.instance;
    string msg = string.Empty;
    // A popup is shown only when CurrentStore equals the name of Manager.Store.Google. For any
    // other store the method returns after closing the loading popup and logging the event.
    if (Manager.CurrentStore == Enum.GetName(typeof(Manager.Store), Manager.Store.Google))
    {
      msg = string.Format(lang.Get("txt_IAPFailedMsgGoogle"), itemName);
    }
    else
    {
      return;
    }
    Hashtable parameters = new Hashtable();
    parameters.Add("Title", lang.Get("txt_IAPFailedTitle"));
    parameters.Add("Message", msg);
    parameters.Add("PopupIcon", "icon_caution");
    parameters.Add("ConfirmButtonLabel", " ");
    parameters.Add("CancelButtonVisible", "False");
    parameters.Add("CloseButtonVisible", "false");
    Manager.PopupManager.ShowPopup(PopupType.Message, null, parameters);
  }

  /// <summary>
  /// Closes the loading popup and logs the cancel event; unlike the failure path, it shows no
  /// message.
  /// </summary>
  public void onPurchaseCancelled(string itemName)
  {
          if (loadingPopup != null)
          {
              Manager.PopupManager.HidePopup(loadingPopup.showTicket);
          }
          else
          {
              Manager.PopupManager.ForceHidePopup(PopupType.Message);
          }

    int stage = Manager.DungeonConfig.GetStageLevel(Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);

    Muneris.LogEventParams("[Shop] Buy package Cancel", 
      "ItemName", itemName,
      "Stage", stage,
      "SelectedHero", Manager.UserProfileManager.GetSelectedProfile().HeroKey,
      "HeroLevel", Manager.UserProfileManager.GetSelectedProfile().HeroLevel
           );

      Debug.Log(">>>> onPurchaseCancelled: " + itemName);
  }
  
}
