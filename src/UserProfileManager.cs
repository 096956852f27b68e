/*
 * Keeps the player's save data in EncryptedPlayerPrefs under the key constants below, with many
 * per-hero values stored as heroKey + "_" + name. Most properties write a default the first time
 * they are read and then return the stored value; some results are also cached in fields (selected
 * hero, win and lose counts, rating percentage, reward lists, profiles). Lists have no single
 * entry: they are spread over numbered keys (key + "00", key + "01", ...) that GetListConfig,
 * AddListConfig and ResetListConfig read, append and clear. RestoreDefaultProfile rebuilds a
 * hero's data from the config objects on Manager, and Awake chooses the language from the Android
 * device locale on a first run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// This class will load the state of the game.
// If there is a save game, the class will load them up, else it'll generate them from the config file.
public class UserProfileManager : MonoBehaviour
{
	/// <summary>
	/// Storage key names; RestoreDefaultProfile uses most of them with the hero key and "_" in
	/// front, so each hero gets its own copy.
	/// </summary>
	public const string KEY_ITEM_INVENTORY     = "ItemInventory";
	public const string KEY_SLOT_ITEM          = "SlotItem";
	public const string KEY_BEFORE_GAME_ITEM   = "BeforeItem";
	public const string KEY_ITEM_QTY           = "ItemQty";
	public const string KEY_USED_ITEM          = "UsedItem";
	
	public const string KEY_SELECTED_SP        = "SelectedSP";
	public const string KEY_SP_SLOT_LIMIT      = "SPSlotLimit";
	
	public const string KEY_SELECTED_HERO      = "SelectedHero";
	public const string KEY_SUMMON_KEY_LIST    = "SummonList";
	public const string KEY_SELECT_ARMY_LIST   = "ArmySummonList";
	
	public const string KEY_SELECT_AUTO_HERO_LIST = "AutoHeroSummonList";
    public const string KEY_AUTO_HERO_SLOT_LIMIT  = "autoHeroSlotLimit";
	
	// The maximum unit that can be summon during the game
	public const int MAX_SELECT_ARMY         = 5;
	
	public const string KEY_SUMMON_SLOT_LIMIT = "summonSlotLimit";
	
	public const string KEY_MP_GENERATOR_LEVEL = "mpGeneratorLevel";
	public const string KEY_LEVEL_PROGRESS     = "LevelProgress";
	public const string KEY_CURRENT_DUNGEON    = "CurrentDungeon";
	public const string KEY_COIN_TOTAL         = "CoinTotal";
	public const string KEY_GEM_TOTAL          = "GemTotal";
	public const string KEY_REALMONEY_TOTAL		= "PaidMoneyTotal";
	public const string KEY_REALMONEY_GAIN_TOTAL  = "PaidMoneyGainTotal";
	
	public const string KEY_PVP_POINT          = "PvpPoint";
	public const string KEY_PVP_WIN            = "PvpWin";
	public const string KEY_PVP_LOSE           = "PvpLose";
	
	public const string KEY_LASTPVPTIME        = "LastPvpPointTime";
	public const string KEY_WATCHED_OPENING    = "WatchedOpening";
	public const string KEY_PASSED_TUTORIAL    = "PassedTutorial";
	public const string KEY_WELCOME_GIFT       = "WelcomeGift";
	
	public const string KEY_UNLOCK_NOTE_LEVEL   = "UnlockNotificationLevel";
	public const string KEY_UNLOCK_NOTE_DUNGEON = "UnlockNotificationDungeon";
	public const string KEY_SFX_VOLUME          = "SFXVolume";
	public const string KEY_BGM_VOLUME          = "BGMVolume";
	public const string KEY_AUTO_LOGIN          = "AutoLogin";
	
	public const string KEY_LANGUAGE            = "GameLanguage";
	
	public const string KEY_PENDING_REWARD      = "pReward";
	public const string KEY_RECEIVED_REWARD     = "rReward";
	
	public const string KEY_DUNGEON_UNLOCK      = "DungeonUnlock";
	public const string KEY_NEW_DUNGEON         = "NewDungeon";
	
	public const string KEY_RATING_POPUP_PERCENTAGE = "RatingPopupPercentage";
	
	public const string KEY_ACH_LIST         = "AchList";
	
	/* cached data */
	public const string KEY_CACHED_COIN         = "CahcedCoin";
	public const string KEY_CACHED_MSG          = "CahcedMsg";
	
	// PVP public const
	public const bool ENABLE_PVP           	= true;
	/// <summary>
	/// Points are kept in the range 0 to 90 and a match needs 30, so a full pool is enough for
	/// three matches.
	/// </summary>
	public const int PVP_POINT_INTERVAL    	= 30;
	public const int PVP_POINT_MAX         	= 90;
	public const int PVP_POINT_CONSUME     	= 30;
	
	
	/// <summary>
	/// ResetListConfig deletes indexes 0 to 127 only; any list entry beyond that is left in
	/// storage.
	/// </summary>
	private const int MAX_LIST_COUNT          = 128;
	
	private string selectedHeroKey;
	
    private int gameLevel;
	
	private float pvpPoint;
	/// <summary>
	/// -1 means the count has not yet been read from storage; the PVPRecordWin and PVPRecordLose
	/// getters load it on first use.
	/// </summary>
	private int pvpWin = -1;
	private int pvpLose = -1;
	
	private DateTime lastGetPvpPoint;
	
	private UserProfile userProfile;	// This is the user's profile. This consist of the all the user's current progress and stats.
    
    private PVPProfile pvpProfile;
	private PVPProfile enemyProfile;
	
	private bool receivedWelcomeGift;
	
	private float sfxVolume = 0.5f;
	private float bgmVolume = 0.5f;
	private bool autoLogin = true;
	
	private const string FirstVisitYearKey = "FirstVisitYear";
	private const string FirstVisitMonthKey = "FirstVisitMonth";
	private const string FirstVisitDayKey = "FirstVisitDay";
	
	public int CachedCoins
	{
		get {
			// Read from storage on every access, with 0 when nothing is stored.
			return EncryptedPlayerPrefs.GetInt(KEY_CACHED_COIN, 0);
		}
		set {
			EncryptedPlayerPrefs.SetInt(KEY_CACHED_COIN, value);
		}
	}
	
	public string CachedMsg
	{
		get {
			return EncryptedPlayerPrefs.GetString(KEY_CACHED_MSG, string.Empty);
		}
		set {
			EncryptedPlayerPrefs.SetString(KEY_CACHED_MSG, value);
		}
	}
	
	public DateTime FirstVisitTime
	{
		get 
		{
			DateTime today = DateTime.Today;
			// The first read stores today's date, and later reads return that stored date, so the
			// value is fixed from the first visit on.
			if( !EncryptedPlayerPrefs.HasKey(FirstVisitYearKey) || !EncryptedPlayerPrefs.HasKey(FirstVisitMonthKey) || !EncryptedPlayerPrefs.HasKey(FirstVisitDayKey))
			{
				EncryptedPlayerPrefs.SetInt(FirstVisitYearKey, today.Year);
				EncryptedPlayerPrefs.SetInt(FirstVisitMonthKey, today.Month);
				EncryptedPlayerPrefs.SetInt(FirstVisitDayKey, today.Day);
			}
			
			return new DateTime(EncryptedPlayerPrefs.GetInt(FirstVisitYearKey), EncryptedPlayerPrefs.GetInt(FirstVisitMonthKey), EncryptedPlayerPrefs.GetInt(FirstVisitDayKey));
		}
	}
	
	public int DayVisited
	{
		get 
		{
			// The first day counts as day 1; a first visit two days ago gives 2 + 1 = 3.
			return (DateTime.Today - FirstVisitTime).Days + 1;
		}
		
	}
	
	private const string FirstAwardYearKey = "FirstAwardYear";
	private const string FirstAwardMonthKey = "FirstAwardMonth";
	private const string FirstAwardDayKey = "FirstAwardDay";
	private const string LastAwardDayKey = "LastAwardDay";
	
	public DateTime FirstAwardDayTime
	{
		get 
		{
			DateTime today = DateTime.Today;
			if( !EncryptedPlayerPrefs.HasKey(FirstAwardYearKey) || !EncryptedPlayerPrefs.HasKey(FirstAwardMonthKey) || !EncryptedPlayerPrefs.HasKey(FirstAwardDayKey))
			{
				// If no date is stored, the first-award date is seeded twenty years before today,
				// so it starts far in the past until the setter writes a real date.
				EncryptedPlayerPrefs.SetInt(FirstAwardYearKey, today.Year -20);
				EncryptedPlayerPrefs.SetInt(FirstAwardMonthKey, today.Month);
				EncryptedPlayerPrefs.SetInt(FirstAwardDayKey, today.Day);
			}
			
			return new DateTime(EncryptedPlayerPrefs.GetInt(FirstAwardYearKey), EncryptedPlayerPrefs.GetInt(FirstAwardMonthKey), EncryptedPlayerPrefs.GetInt(FirstAwardDayKey));
		}
		set 
		{
			EncryptedPlayerPrefs.SetInt(FirstAwardYearKey, value.Year);
			EncryptedPlayerPrefs.SetInt(FirstAwardMonthKey, value.Month);
			EncryptedPlayerPrefs.SetInt(FirstAwardDayKey, value.Day);
		}
	}
	
	public int LastAwardDay
	{
		get 
		{
			return EncryptedPlayerPrefs.GetInt(LastAwardDayKey, 0);
		}
		set 
		{
			EncryptedPlayerPrefs.SetInt(LastAwardDayKey, value);
		}
	}
	
	public string LastVersion
	{
		get {
			// A fresh install stores Manager.Version on first read, so it reports the running
			// version until the setter writes another value.
			if( !EncryptedPlayerPrefs.HasKey( "appVersion" ) )
			{
				EncryptedPlayerPrefs.SetString( "appVersion", Manager.Version );
			}
			return EncryptedPlayerPrefs.GetString( "appVersion" );
		}
		set {
			EncryptedPlayerPrefs.SetString( "appVersion", value );
		}
	}
	
	public bool ArgeePolicy
	{
		get {
			if( !EncryptedPlayerPrefs.HasKey( "ArgeePolicy" ) )
			{
				EncryptedPlayerPrefs.SetInt( "ArgeePolicy", 0 );
			}
			// Stored as an int; any stored value other than 1 reads as false.
			return EncryptedPlayerPrefs.GetInt( "ArgeePolicy" ) == 1;
		}
		set {
			EncryptedPlayerPrefs.SetInt( "ArgeePolicy", value ? 1 : 0 );
		}
	}
	
	/// <summary>
	/// -1 marks "not loaded"; the getter loads once with 1 as the default, and the setter writes to
	/// storage only when the value changes.
	/// </summary>
	private float ratingPopupPercentrage = -1;
	public float RatingPopupPercentage
	{
		get {
			if( ratingPopupPercentrage < 0 ) {
				ratingPopupPercentrage = EncryptedPlayerPrefs.GetFloat(KEY_RATING_POPUP_PERCENTAGE, 1);
			}
			
			return ratingPopupPercentrage;
		}
		set {
			if( value != ratingPopupPercentrage ) {
				ratingPopupPercentrage = value;
				EncryptedPlayerPrefs.SetFloat( KEY_RATING_POPUP_PERCENTAGE, ratingPopupPercentrage );	
			}
		}
	}
	
	public bool ReceivedWelcomeGift
	{
		get {
			// Unlike the int flags, this one is stored as the string "0" or "1" through
			// AddKeyPairConfig, and is read back by string comparison each time.
			if (!EncryptedPlayerPrefs.HasKey(KEY_WELCOME_GIFT)) {
				this.receivedWelcomeGift = false;
				this.AddKeyPairConfig(KEY_WELCOME_GIFT, "0");
			} 
			else {
				this.receivedWelcomeGift = this.GetKeyPairConfig(KEY_WELCOME_GIFT) == "1";
			}
			
			return this.receivedWelcomeGift;
		}
		set {
			this.receivedWelcomeGift = value;
			this.AddKeyPairConfig(KEY_WELCOME_GIFT, this.receivedWelcomeGift ? "1" : "0");
		}
	}
	
	private List<string> pRewardList;
	public List<string> PendRewardList 
	{
		get {
			// An empty cached list is reloaded from storage on every read, so a list with no
			// entries is never kept in memory alone.
			if( pRewardList == null || ( pRewardList != null && pRewardList.Count == 0 ) ) {
				pRewardList = GetListConfig(KEY_PENDING_REWARD);
			}
			
			return pRewardList;
		}
		set {
			pRewardList = value;
			
			// The setter clears all numbered keys and writes the entries again in order, so stored
			// indexes 00, 01, ... follow the list order.
			ResetListConfig( KEY_PENDING_REWARD );
			for( int i = 0; i < pRewardList.Count; i++ )
				AddListConfig(KEY_PENDING_REWARD, pRewardList[i]);
		}
	}
	
	private List<string> rRewardList;
	public List<string> RecRewardList 
	{
		get {
			if( rRewardList == null || ( rRewardList != null && rRewardList.Count == 0 ) )
				rRewardList = GetListConfig(KEY_RECEIVED_REWARD);
			return rRewardList;
		}
		set {
			rRewardList = value;
			
			ResetListConfig( KEY_RECEIVED_REWARD );
			for( int i = 0; i < rRewardList.Count; i++ )
				AddListConfig(KEY_RECEIVED_REWARD, rRewardList[i]);
		}
	}
	
	public float PvpPoint 
	{  
		get
		{
			// When no value is stored, the pool starts full at 90; every read clamps the stored
			// int to 0 to 90.
			if( !EncryptedPlayerPrefs.HasKey(KEY_PVP_POINT) )
			{
				pvpPoint	= PVP_POINT_MAX;
				EncryptedPlayerPrefs.SetInt(KEY_PVP_POINT, PVP_POINT_MAX);
			}
			
			pvpPoint	= EncryptedPlayerPrefs.GetInt(KEY_PVP_POINT);
			pvpPoint 	= Math.Min(PVP_POINT_MAX, pvpPoint);
			pvpPoint 	= Math.Max(0, pvpPoint);
			
			return pvpPoint;
		}
		
		set
		{
			// The value is truncated to an int before clamping, so 45.7 is stored as 45 and -5 as
			// 0.
			this.pvpPoint	= Math.Min(PVP_POINT_MAX, (int) value);
			this.pvpPoint	= Math.Max(0, this.pvpPoint);
			EncryptedPlayerPrefs.SetInt(KEY_PVP_POINT, (int) this.pvpPoint);
		}
	}
	
	public int PVPRecordWin
	{
		get
		{
			// A missing key is written as "0" and 0 is returned; otherwise the stored string is
			// parsed once and then served from the field.
			if(!EncryptedPlayerPrefs.HasKey(KEY_PVP_WIN))
			{
				pvpWin = 0;
				AddKeyPairConfig(KEY_PVP_WIN, "0");
				
				return 0;
			}
			else
			{
				if(pvpWin == -1)
				{
					pvpWin = int.Parse(GetKeyPairConfig(KEY_PVP_WIN));
				}
				
				return pvpWin;
			}
		}
	}
	
	public int PVPRecordLose
	{
		get
		{
			if(!EncryptedPlayerPrefs.HasKey(KEY_PVP_LOSE))
			{
				pvpLose = 0;
				AddKeyPairConfig(KEY_PVP_LOSE, "0");
				
				return 0;
			}
			else
			{
				if(pvpLose == -1)
				{
					pvpLose = int.Parse(GetKeyPairConfig(KEY_PVP_LOSE));
				}
				
				return pvpLose;
			}
		}
	}
	
	public PVPProfile PvpProfile
	{
		get {
			// The player profile is rebuilt when none exists or when its HeroKey no longer matches
			// the selected hero, so changing hero gives a new profile on the next read.
			if( pvpProfile == null ) {
				pvpProfile = new PVPProfile(true);
				Debug.Log("++ create new player pvpProfile " + pvpProfile.PlayerName);
			}
			else if (pvpProfile.HeroKey != GetSelectedHero()) {
				pvpProfile = new PVPProfile(true);
			}
			
			return pvpProfile;
		}
		set {
			pvpProfile = value;
			Debug.Log("-- set player pvpProfile " + pvpProfile.PlayerName + " " + pvpProfile.PlayerPic);
		}
	}
	
	public PVPProfile EnemyProfile {
		get {
			if( enemyProfile == null )
			{
				// The enemy profile is created once, with the second constructor flag set, and
				// then kept until the setter replaces it.
				enemyProfile = new PVPProfile(true, true);
				Debug.Log("-- create new enemy pvpProfile " + enemyProfile.PlayerName);
			}
			
			return enemyProfile;
		}
		set {
			enemyProfile = value;
			Debug.Log("-- set enemy pvpProfile " + enemyProfile.PlayerName + " " + enemyProfile.PlayerPic);
		}
	}
	
	public PVPProfile ReloadPVPProfile()
	{
		// Discards the cached player profile and builds a new one even if the hero has not
		// changed.
		pvpProfile = new PVPProfile(true);
		
		return pvpProfile;
	}
	
	private GameLanguage currentLang;
	
	void Awake()
	{
		// A stored language means this is not the first run, and nothing else happens; only
		// otherwise is the device locale queried through Android's java.util.Locale.
		if (!String.IsNullOrEmpty (EncryptedPlayerPrefs.GetString (KEY_LANGUAGE))) {
			return;
		}
		Debug.Log ("UserProfileManager Awake DO NOT HAS KEY_LANGUAGE");

		AndroidJavaClass cls_Locale = new AndroidJavaClass ("java.util.Locale");
		AndroidJavaObject locale_Default = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
		string deviceLanguage = locale_Default.Call<string>("getLanguage");

		// Language codes not listed fall back to English; plain "zh" maps to zh_Hant, while
		// zh_Hans is chosen only for "zh_CN".
		switch (deviceLanguage) {
			case "en_CA": 
			case "en": 
			case "en_GB": 
			case "en_US": 
				CurrentLanguage = GameLanguage.English;
				break;
			case "it": 
			case "it_IT": 
				CurrentLanguage = GameLanguage.Italian;
				break;
			case "es": 
			case "es_ES": 
				CurrentLanguage = GameLanguage.Spanish;
				break;
			case "pt":			//Brazil 
			case "pt_PT": 		//Portugal
				CurrentLanguage = GameLanguage.Portuguese;
				break;
			case "fr":  			//france  
			case "fr_FR": 
			case "fr_CA": 
				CurrentLanguage = GameLanguage.French;
				break;	
			case "zh_CN": 
				CurrentLanguage = GameLanguage.zh_Hans;
				break;
			case "zh_TW": 
			case "zh": 
				CurrentLanguage = GameLanguage.zh_Hant;
				break;
			case "de": 
			case "de_DE": 
				CurrentLanguage = GameLanguage.German;
				break;	
			case "ja_JP": 
			case "ja": 
				CurrentLanguage = GameLanguage.Japanese;
				break;
			case "ko_KR":
			case "ko":
				CurrentLanguage = GameLanguage.Korean;
			break;
			default:
				CurrentLanguage = GameLanguage.English;
				break;
		}
		// The chosen language is also handed to Localization by its enum name, so the text system
		// matches the stored setting.
		Localization.instance.currentLanguage = Enum.GetName (typeof(GameLanguage), CurrentLanguage);
	}
	
	public GameLanguage CurrentLanguage
	{
		get 
		{
			// An empty or missing value stores English; the stored name is then parsed on every
			// read, and Enum.Parse throws if it is not a GameLanguage member.
			if( String.IsNullOrEmpty (EncryptedPlayerPrefs.GetString (KEY_LANGUAGE))) {
				currentLang	= GameLanguage.English;
				EncryptedPlayerPrefs.SetString(KEY_LANGUAGE, Enum.GetName(typeof(GameLanguage), currentLang));
			}
			
			currentLang	= (GameLanguage) Enum.Parse(typeof(GameLanguage), EncryptedPlayerPrefs.GetString(KEY_LANGUAGE));
			
			return currentLang;
		}
		
		set 
		{
			currentLang = value;
			EncryptedPlayerPrefs.SetString(KEY_LANGUAGE, Enum.GetName(typeof(GameLanguage), currentLang));
		}
	}
	
	private bool watchedOpening;
	private bool passedTutorial;
	private bool shouldActiveTutorial;
	
	public bool isWatchedOpening 
	{
		get 
		{
			// On first read the flag is stored as 0 (false); later reads take only a stored 1 as
			// true.
			if(!EncryptedPlayerPrefs.HasKey(KEY_WATCHED_OPENING))
			{
				watchedOpening = false;
				EncryptedPlayerPrefs.SetInt(KEY_WATCHED_OPENING, watchedOpening ? 1 : 0);
			}
			
			watchedOpening = EncryptedPlayerPrefs.GetInt(KEY_WATCHED_OPENING) == 1;
			
			return watchedOpening;
		}
			
		set 
		{
			watchedOpening = value;
			EncryptedPlayerPrefs.SetInt(KEY_WATCHED_OPENING, watchedOpening ? 1 : 0);
		}
	}
	
	public bool ActiveTutorial{
		get {
			// Until the tutorial is passed this always returns true and sets the field to true;
			// after that it returns whatever was last set.
			if (isPassedTutorial) {
				return shouldActiveTutorial;
			} else {
				shouldActiveTutorial = true;
				return shouldActiveTutorial;
			}
		}
		set {
			shouldActiveTutorial = value;
		}
	}
	
	public bool isPassedTutorial {
		get 
		{
			// Same pattern as isWatchedOpening: a missing key is stored as 0, and only a stored 1
			// reads as true.
			if(!EncryptedPlayerPrefs.HasKey(KEY_PASSED_TUTORIAL))
			{
				passedTutorial = false;
				EncryptedPlayerPrefs.SetInt(KEY_PASSED_TUTORIAL, passedTutorial ? 1 : 0);
			}
			
			passedTutorial = EncryptedPlayerPrefs.GetInt(KEY_PASSED_TUTORIAL) == 1;
			
			return passedTutorial;
		}
			
		set 
		{
			passedTutorial = value;
			EncryptedPlayerPrefs.SetInt(KEY_PASSED_TUTORIAL, passedTutorial ? 1 : 0);
		}
	}
	
	private static Dictionary<string,int> bw;
	
    public void Start()
    {

	}
	
	void Update()
	{
		// Each frame while no popup is showing, credits are requested again from M2Wrapper.
		if(!Manager.PopupManager.IsShowing) {
			Manager.M2Wrapper.GetCredits();
		}
	}
	
	// These are the setter and getter methods for the game's global values.
	public int GetGameLevel()
	{
		// The level starts at 1 the first time it is read.
		if (!EncryptedPlayerPrefs.HasKey("gameLevel")) {
			EncryptedPlayerPrefs.SetInt("gameLevel", 1);
        }
	  	return EncryptedPlayerPrefs.GetInt("gameLevel");
	}
	
	public void SetGameLevel( int gLevel )
	{
		EncryptedPlayerPrefs.SetInt("gameLevel", gLevel);
	}
	
	public string GetSelectedHero()
	{
		// The hero key is read from storage only while the cached key is empty; a missing key is
		// seeded as "Hero1".
		if( Utils.IsEmpty( selectedHeroKey ) )
		{
			if( !EncryptedPlayerPrefs.HasKey(KEY_SELECTED_HERO) ) {
				selectedHeroKey = "Hero1";
				EncryptedPlayerPrefs.SetString(KEY_SELECTED_HERO, selectedHeroKey);
	        }
			selectedHeroKey = EncryptedPlayerPrefs.GetString(KEY_SELECTED_HERO);
		}
		
	  	return selectedHeroKey;
	}
	
	public void SetSelectedHero(string hero )
	{
		selectedHeroKey = hero;
		EncryptedPlayerPrefs.SetString(KEY_SELECTED_HERO, hero);
	}
	
	public UserProfile GetSelectedProfile()
	{
		// The cached profile is reused only while its HeroKey matches the selected hero; otherwise
		// a new UserProfile for that hero replaces it.
		if( userProfile != null && userProfile.HeroKey.Equals( GetSelectedHero() ) )
		{
			return userProfile;
		}
		else {
			userProfile = new UserProfile( this, GetSelectedHero() );
			return userProfile;
		}
	}
	
	public void RestoreDefaultProfile( string heroKey )
	{
		Debug.Log("Start restore " + heroKey + " profile");
		// Writes a full default data set for one hero from the config objects; per-hero entries
		// are stored as heroKey + "_" + name, usually "1" for entries a config marks as default or
		// unlocked and "-1" for the rest.
		AddKeyPairConfig(heroKey + "_" + heroKey, "1");
		// This function will get a default profile base on the configuration file.
		var unitConfig = Manager.ArmyUnitConfig;
		var envConfig = Manager.EnvUnitConfig;
       	var spConfig = Manager.SpConfig;
		var itemConfig = Manager.ItemConfig;
		
		ResetListConfig(heroKey + "_" + KEY_SELECTED_SP);
		var spList = spConfig.GetHeroSPList( heroKey );
		for(int i = 0; i < spList.Count; i++)
		{
			// A special with the Default attribute "1" joins the hero's selected list and is
			// stored as "1"; every other special is stored as "-1".
			if(spList[i].AttributeMap["Default"] != null && spList[i].GetAttributeValue("Default").Equals("1"))
			{
				AddListConfig(heroKey + "_" + KEY_SELECTED_SP, spList[i].Key);
				AddKeyPairConfig(heroKey + "_" + spList[i].Key, "1");
			}
			else {
				AddKeyPairConfig(heroKey + "_" + spList[i].Key, "-1");
			}
		}
		
		ResetListConfig(heroKey + "_" + KEY_SELECT_AUTO_HERO_LIST);
		// The auto-hero list is cleared and every auto hero is stored as "-1", so none starts
		// selected.
		var autoHeroList = unitConfig.GetAutoHeroList().ArrayToList();
		for( int i = 0; i < autoHeroList.Count; i++ )
		{
			AddKeyPairConfig(heroKey + "_" + autoHeroList[i].Key, "-1");
		}
		
		ResetListConfig(heroKey + "_" + KEY_SELECT_ARMY_LIST);
		ResetListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST);
		var summonableList = unitConfig.GetSummonableUnitList().ArrayToList();
		summonableList.AddRange( envConfig.EnvUnitList.ArrayToList() );
		
		for( int i = 0; i < summonableList.Count; i++ )
		{
			// Summonable units and environment units alike are stored as "1" when unlockLevel is 1
			// or less and as "-1" otherwise; for example, unlockLevel "3" gives "-1". int.Parse
			// throws on a non-numeric value.
			if( summonableList[i].AttributeMap["unlockLevel"] != null && 
			  	int.Parse((string) summonableList[i].AttributeMap["unlockLevel"]) <= 1 )
			{
				AddKeyPairConfig(heroKey + "_" + summonableList[i].Key, "1");
			}
			else {
				AddKeyPairConfig(heroKey + "_" + summonableList[i].Key, "-1");
			}
		}
		
		var baseDef = Manager.EnvUnitConfig.BaseDef;
		AddKeyPairConfig(heroKey + "_" + baseDef.Key, "1");
		
		AddKeyPairConfig(heroKey + "_" + KEY_MP_GENERATOR_LEVEL, "1");
		AddKeyPairConfig(heroKey + "_" + KEY_SUMMON_SLOT_LIMIT, "1");
		AddKeyPairConfig(heroKey + "_" + KEY_AUTO_HERO_SLOT_LIMIT, "-1");
		AddKeyPairConfig(heroKey + "_" + KEY_SP_SLOT_LIMIT, "1");
		
		// Level progress is removed only when an entry for this hero exists.
		if(GetKeyPairConfig(heroKey + "_" + KEY_LEVEL_PROGRESS) != null)
		{
			RemoveKeyPairConfig( heroKey + "_" + KEY_LEVEL_PROGRESS );
		}
		
		AddKeyPairConfig(heroKey + "_" + KEY_CURRENT_DUNGEON, "1");
		AddKeyPairConfig(heroKey + "_" + UserProfile.KEY_CURRENT_STAGE, "1");
		
		var realMoneyGainTotal = Manager.UserProfileManager.GetKeyPairConfig( KEY_REALMONEY_GAIN_TOTAL );
		string coinTotal = realMoneyGainTotal == null ? "0" : realMoneyGainTotal;
		// The coin total has no hero prefix, so it is shared; it is reset to the stored real-money
		// gain total, or "0" when none is stored.
		AddKeyPairConfig(KEY_COIN_TOTAL, coinTotal);
		
		ResetListConfig(heroKey + "_" + KEY_USED_ITEM);
		ResetListConfig(heroKey + "_" + KEY_BEFORE_GAME_ITEM);
		
		// Both item slot lists are cleared; slot 0 then gets the shared and PVE in-game items, and
		// slot 1 gets only the shared items.
		for(int i = 0; i < 2; i++)
		{
			ResetListConfig(heroKey + "_" + i + "_" + KEY_SLOT_ITEM);
		}
		
		var itemList = itemConfig.GetSharedInGameItemList().ArrayToList();
		itemList.AddRange(itemConfig.GetPVEInGameItemList().ArrayToList());
		for(int i = 0; i < itemList.Count; i++)
		{
			AddListConfig(heroKey + "_0_" + KEY_SLOT_ITEM, itemList[i].Key);
		}
		
		itemList = itemConfig.GetSharedInGameItemList().ArrayToList();
		for(int i = 0; i < itemList.Count; i++)
		{
			AddListConfig(heroKey + "_1_" + KEY_SLOT_ITEM, itemList[i].Key);
		}
		
		itemList = itemConfig.GetPVPInGameItemList().ArrayToList();
		itemList.AddRange(itemConfig.GetPVEInGameItemList().ArrayToList());
		itemList.AddRange(itemConfig.GetSharedInGameItemList().ArrayToList());
		// Every PVP, PVE and shared in-game item starts with a quantity of 0 for this hero.
		for(int i = 0; i < itemList.Count; i++)
		{
			AddKeyPairConfig(heroKey + "_" + itemList[i].Key + "_" + KEY_ITEM_QTY, "0");
		}
		
		itemList = itemConfig.BeforeItemList.ArrayToList();
		for(int i = 0; i < itemList.Count; i++)
		{
			// Each before-game item is listed for the hero and starts with a quantity of 0.
			AddListConfig(heroKey + "_" + KEY_BEFORE_GAME_ITEM, itemList[i].Key);
			AddKeyPairConfig(heroKey + "_" + itemList[i].Key + "_" + KEY_ITEM_QTY, "0");
		}
		
		ResetListConfig(heroKey + "_" + KEY_USED_ITEM);
		
		AddKeyPairConfig(heroKey + "_" + KEY_UNLOCK_NOTE_LEVEL, "0");
		AddKeyPairConfig(heroKey + "_" + KEY_UNLOCK_NOTE_DUNGEON, "0");
		// The opening flag is cleared both globally and for this hero, so the opening counts as
		// unwatched again.
		EncryptedPlayerPrefs.SetInt(KEY_WATCHED_OPENING, 0);
		AddKeyPairConfig(heroKey + "_" + KEY_WATCHED_OPENING, "0");
		
		// Writes whatever volume and auto-login values the fields hold now; these are the last
		// values read or set, or the field defaults.
		SaveOptionSetting();

		ResetListConfig(heroKey + "_" + KEY_SELECT_ARMY_LIST);
		// The summon list was cleared above, and AddListConfig appends at the first free index, so
		// these seven calls store "Lock" at indexes 00 to 06.
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		AddListConfig(heroKey + "_" + KEY_SUMMON_KEY_LIST, "Lock");
		
		// The PendRewardList setter also clears the stored pending-reward keys.
		PendRewardList = new List<string>();
		
		Debug.Log("Finish restore " + heroKey + " profile");
	}
    
    /*
     * Restore the game config
     */
    
    public void RestoreGameConfig()
    {
    	// Only the stored win and lose records are reset; the pvpWin and pvpLose fields are not
    	// changed here.
    	AddKeyPairConfig(KEY_PVP_WIN, "0");
		AddKeyPairConfig(KEY_PVP_LOSE, "0");
    }
    
    public List<string> loadAchievementList()
    {
		return GetListConfig( KEY_ACH_LIST );
	}

	public void SaveAchievement(List<string> achKeyList)
	{
		Debug.Log("save SaveAchievement");
		//remove old record
		ResetListConfig( KEY_ACH_LIST );
		
		//add new record
		for(int i=0; i < achKeyList.Count ;i++)
			AddListConfig(KEY_ACH_LIST, achKeyList[i] );

	}
	
	public bool EnoughPvpPoint()
	{
		// True at 30 points or more; 29 returns false.
		return Manager.UserProfileManager.PvpPoint >= PVP_POINT_CONSUME;
	}
	
	/// <summary>
	/// The cached counters start at -1 and are loaded by the PVPRecordWin and PVPRecordLose
	/// getters, which the increment reads, so it counts from the stored record. Results
	/// other than Win and Lose are not recorded.
	/// </summary>
	public void SavePVPRecord(PlayerWinLose winLose)
	{
		if(winLose == PlayerWinLose.Win)
		{
			pvpWin = PVPRecordWin + 1;
			AddKeyPairConfig(KEY_PVP_WIN, pvpWin.ToString());
		}
		else if(winLose == PlayerWinLose.Lose)
		{
			pvpLose = PVPRecordLose + 1;
			AddKeyPairConfig(KEY_PVP_LOSE, pvpLose.ToString());
		}
	}
	
	public float SoundEffectVolume 
	{
		get 
		{
			if(!EncryptedPlayerPrefs.HasKey(KEY_SFX_VOLUME))
			{
				// The first-read default is 1.0 even though the field starts at 0.5;
				// RestoreSetting also uses 1.0.
				sfxVolume = 1.0f;
			    EncryptedPlayerPrefs.SetFloat(KEY_SFX_VOLUME, sfxVolume);
			}
			
			sfxVolume = EncryptedPlayerPrefs.GetFloat(KEY_SFX_VOLUME);
			
			return sfxVolume;
		}
		
		set 
		{
			sfxVolume = value;
			EncryptedPlayerPrefs.SetFloat(KEY_SFX_VOLUME, sfxVolume);
		}
	}
	
	public float BackgroundMusicVolume 
	{
		get 
		{
			if(!EncryptedPlayerPrefs.HasKey(KEY_BGM_VOLUME))
			{
				// The first-read default for music is 0.5.
				bgmVolume = 0.5f;
			    EncryptedPlayerPrefs.SetFloat(KEY_BGM_VOLUME, bgmVolume);
			}
			
			bgmVolume = EncryptedPlayerPrefs.GetFloat(KEY_BGM_VOLUME);
			
			return bgmVolume;
		}
		
		set 
		{
			bgmVolume = value;
			EncryptedPlayerPrefs.SetFloat(KEY_BGM_VOLUME, bgmVolume);
		}
	}
	
	public bool PVPAutoLogin
	{
		get
		{
			if( !EncryptedPlayerPrefs.HasKey(KEY_AUTO_LOGIN) )
			{
				// Auto-login defaults to on and is stored as 1 or 0.
				autoLogin = true;
				EncryptedPlayerPrefs.SetInt(KEY_AUTO_LOGIN, autoLogin ? 1 : 0);
			}
			
			autoLogin = EncryptedPlayerPrefs.GetInt(KEY_AUTO_LOGIN) == 1;
			
			return autoLogin;
		}
		set 
		{
			autoLogin = value;
			EncryptedPlayerPrefs.SetInt(KEY_AUTO_LOGIN, autoLogin ? 1 : 0);
		}
	}
	
	// Set the goal vaule to the global variables and save them to the save game file.
	public void RestoreSetting()
	{
		// The fields are set to the defaults first, and SaveOptionSetting then writes all three
		// values to storage.
		sfxVolume = 1.0f;
		bgmVolume = 0.5f;
		
		autoLogin = true;
		
		SaveOptionSetting();
	}
	
	
	public void SaveOptionSetting()
	{
		EncryptedPlayerPrefs.SetFloat(KEY_SFX_VOLUME, sfxVolume);
		EncryptedPlayerPrefs.SetFloat(KEY_BGM_VOLUME, bgmVolume);
		EncryptedPlayerPrefs.SetInt(KEY_AUTO_LOGIN, autoLogin ? 1 : 0);
	}
	
	public void AddKeyPairConfig( string key, string value )
	{
		// Exceptions from storage are only logged, so a failed write does not reach the caller.
		try {
			EncryptedPlayerPrefs.SetString(key, value);
		}
		catch( Exception e )
		{
			Debug.Log(e.Message);
		}
	}
	
	public void RemoveKeyPairConfig( string key )
	{
		try {
			EncryptedPlayerPrefs.DeleteKey(key);
		}
		catch( Exception e )
		{
			Debug.Log(e.Message);
		}
	}
	
	public string GetKeyPairConfig( string key )
	{
		// Returns null for a missing key, which callers use to tell "not stored" apart from a
		// stored value.
		if( !EncryptedPlayerPrefs.HasKey(key) )
		{
			return null;
		}
		else {
			return EncryptedPlayerPrefs.GetString(key);
		}
	}
	
	public List<string> GetListConfig( string key )
	{
		int index = 0;
		var list = new List<string>();
		
		// Reads key00, key01, ... and stops at the first missing index, so entries after a gap are
		// not returned; for example, SummonList00 to SummonList06 give seven items.
		for( string keyIndx = key + index.ToString("00"); EncryptedPlayerPrefs.HasKey(keyIndx); keyIndx = key + index.ToString("00") )
		{
			list.Add(EncryptedPlayerPrefs.GetString(keyIndx));
			index++;
		}	
		
		return list;
	}
	
	public string AddListConfig( string key, string value )
	{
		int index = 0;
		string keyIndx;
		
		// Scans from index 00 up to the first free index and writes there, returning the key used;
		// with 00 and 01 present it writes 02, and if 01 is missing while 02 exists it fills 01.
		do {
			keyIndx = key + index.ToString("00");
			index++;
		} while( EncryptedPlayerPrefs.HasKey(keyIndx) );
		
		EncryptedPlayerPrefs.SetString(keyIndx, value);
		
		return keyIndx;
	}
	
	public void ResetListConfig( string key )
	{
		// Deletes every index from 0 to 127 without checking whether each one exists.
		for( int i = 0; i < MAX_LIST_COUNT; i++ )
		{
			string keyIndx = key + i.ToString("00");
			EncryptedPlayerPrefs.DeleteKey(keyIndx);
		}
	}
}
