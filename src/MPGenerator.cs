/*
 * Tracks mana (MP) for the player and, in PVP and FakePVP, for the enemy. MP grows each frame at
 * the generator level's rate and is capped at that level's capacity. Awake picks the starting
 * level and MP by game mode and copies the figures into the profiles' MPData, which Update keeps
 * current. An upgrade pays the old level's requireMP, loads the next level's rate, cost and
 * capacity, raises genMPRateChangeEvent and spawns a level-up effect on the hero. In PVP, upgrade
 * requests from the other side arrive through the network custom event handler subscribed in
 * Awake.
 */
using UnityEngine;
using System.Collections;
using GameConfigure;
using GameStructure;
using System;

public class MPGenerator : MonoBehaviour
{
    [SerializeField]
	UISprite mpBar;
    [SerializeField]
    protected UISprite debuffIcon;
    [SerializeField]
    protected TweenAlpha debuffTweenAlpha;
	
	[SerializeField]
	private Transform mpLevelIndicator;

	/// <summary>
	/// UpdateLevelUpIndicator reads the last entry, 224, as the full bar width when placing the
	/// level-up marker.
	/// </summary>
	private int[] mpBarMaxWidth = new [] { 89, 134, 179, 224 };
    /// <summary>
    /// Indicator x recorded in Awake; every marker position is an offset from it, so repeated
    /// upgrades don't drift.
    /// </summary>
    private float mpLevelIndicatorStartX;

    private LevelConfiguration levelConfig;
    private GameConfiguration gameConfig;
    private UnitManager unitManager;
    private int currentLevel;
    private GamePlayMode currentGameMode;


    private double genMPRate;
    private double requireMP;
    private double capacity;

    /// <summary>
    /// Static, so the value is shared by every MPGenerator and outlives this object until the next
    /// Awake overwrites it.
    /// </summary>
    private static float playerMP;

    public static float PlayerMP { 
        get { return playerMP; }
        set { playerMP = value; }
    }
	private int currentMPLevel;


	public double GenMPRate { get { return genMPRate; } set { genMPRate = value; } }


	Definition mpDef;
	/// <summary>
	/// Update adds MP to either side only while this is true; the capacity clamp runs regardless.
	/// </summary>
	bool triggerTimer;
    private MPData enemyData;

    public MPData EnemyData
    {
        get { return enemyData; }
        set { enemyData = value; }
    }
    private Character hero;

    public delegate void GenMPRateChangeHandler(UnitOwner player, float mpRate);
    public event GenMPRateChangeHandler genMPRateChangeEvent;

    public int CurrentMPLevel { get { return currentMPLevel; } set { currentMPLevel = value; } }
    public double RequireMP { get { return requireMP; } set { requireMP = value; } }
    public double Capacity { get { return capacity; } set { capacity = value; } }
    public bool TriggerTimer { get { return triggerTimer; } set { triggerTimer = value; } }
    // Use this for initialization
    public void Awake()
    {

        Debug.Log("MPGenerator - Awake");
        UserProfile userProfile = Manager.UserProfileManager.GetSelectedProfile();
        currentLevel = LevelManager.CurrentLevel;
	    currentGameMode = userProfile.GameMode;
	    levelConfig = Manager.LevelConfig;
        gameConfig = Manager.GameConfig;
        unitManager = GetComponent<UnitManager>();
		triggerTimer = false;
        enemyData = new MPData();
	    switch (currentGameMode)
	    {
	        // PVE takes starting MP from the level's "defaultMP" setting and the generator level
	        // from the profile's saved "mpGeneratorLevel". LevelNum is 1-based, so level "1"
	        // becomes index 0 in mpDef.LevelArray. The enemy starts with the same figures.
	        case GamePlayMode.PVE:
	            LevelDefinition levelDefinition = levelConfig.GetLevel(currentLevel);
	            playerMP = float.Parse(levelDefinition.LevelSetting["defaultMP"]);
	            mpDef = gameConfig.GetDefinitionByInternalKey("mpGeneratorLevel");
                ObjectLevelDefinition mpGenLevel = userProfile.AllSupportLevel["mpGeneratorLevel"];
	            currentMPLevel = int.Parse(mpGenLevel.LevelNum)-1;
                genMPRate = double.Parse(mpGenLevel.GetAttributeValue("genRateInSecond"));
                requireMP = double.Parse(mpGenLevel.GetAttributeValue("requireMP"));
                capacity = double.Parse(mpGenLevel.GetAttributeValue("capacity"));

                enemyData.CurrentMP = playerMP;
                enemyData.GenMPRate = genMPRate;
                enemyData.RequireMP = requireMP;
                enemyData.Capacity = capacity;
	            break;
	        // PVP starts both sides at the first configured level with 20 MP and writes the
	        // figures into both PvpProfile and EnemyProfile MPData; the subscription made here is
	        // removed in OnDestroy.
	        case GamePlayMode.PVP:
	            Manager.PhotonNetworkManager.CustomEventHandler += HandleRequestUpgradeMP;
	            mpDef = gameConfig.GetDefinitionByInternalKey("mpGeneratorLevel");
	            ObjectLevelDefinition mpLevel = (ObjectLevelDefinition)mpDef.LevelArray[0];
	            playerMP = 20;
                currentLevel = int.Parse(mpLevel.LevelNum) - 1;
				genMPRate = double.Parse(mpLevel.GetAttributeValue("genRateInSecond"));
				requireMP = double.Parse(mpLevel.GetAttributeValue("requireMP"));
				capacity = double.Parse(mpLevel.GetAttributeValue("capacity"));

                MPData pvpMpData = Manager.UserProfileManager.PvpProfile.MpData;
                pvpMpData.GenMPRate = genMPRate;
                pvpMpData.RequireMP = requireMP;
                pvpMpData.Capacity = capacity;
                pvpMpData.CurrentMP = playerMP;
                pvpMpData.CurrentMPLevel = currentMPLevel;
                Manager.UserProfileManager.PvpProfile.MpData = pvpMpData;

                enemyData.CurrentMP = playerMP;
                enemyData.CurrentMPLevel = currentLevel;
                enemyData.GenMPRate = genMPRate;
                enemyData.RequireMP = requireMP;
                enemyData.Capacity = capacity;
                Manager.UserProfileManager.EnemyProfile.MpData = enemyData;
	            break;
	        // FakePVP does the same setup as PVP but subscribes to no network events.
	        case GamePlayMode.FakePVP:
	            mpDef = gameConfig.GetDefinitionByInternalKey("mpGeneratorLevel");
	            ObjectLevelDefinition fakeMpLevel = (ObjectLevelDefinition)mpDef.LevelArray[0];
	            playerMP = 20;
                currentLevel = int.Parse(fakeMpLevel.LevelNum) - 1;
				genMPRate = double.Parse(fakeMpLevel.GetAttributeValue("genRateInSecond"));
				requireMP = double.Parse(fakeMpLevel.GetAttributeValue("requireMP"));
				capacity = double.Parse(fakeMpLevel.GetAttributeValue("capacity"));

                MPData fakePvpMpData = Manager.UserProfileManager.PvpProfile.MpData;
                fakePvpMpData.GenMPRate = genMPRate;
                fakePvpMpData.RequireMP = requireMP;
                fakePvpMpData.Capacity = capacity;
                fakePvpMpData.CurrentMP = playerMP;
                fakePvpMpData.CurrentMPLevel = currentMPLevel;
                Manager.UserProfileManager.PvpProfile.MpData = fakePvpMpData;

                enemyData.CurrentMP = playerMP;
                enemyData.CurrentMPLevel = currentLevel;
                enemyData.GenMPRate = genMPRate;
                enemyData.RequireMP = requireMP;
                enemyData.Capacity = capacity;
                Manager.UserProfileManager.EnemyProfile.MpData = enemyData;
	            break;
	    }

		// Captured before the first UpdateLevelUpIndicator call, so the marker is placed relative
		// to its scene position.
		mpLevelIndicatorStartX = mpLevelIndicator.localPosition.x;
		UpdateLevelUpIndicator();
    }

    public void Update()
    {
		if(triggerTimer)
        {
			// Rates at or below zero add nothing; others are rounded to two decimals. For example,
			// 1.456 becomes 1.46, so a 0.02 s frame adds 0.0292 MP.
			float genRate = (genMPRate <= 0)? 0 : (float)System.Math.Round(genMPRate, 2);
			playerMP += Time.deltaTime * genRate;
		}
        // Clamps every frame, even with the timer off, so MP set above a new or lowered capacity
        // is cut down on the next frame.
        playerMP = (float)Math.Min(playerMP, capacity);
        // && binds tighter than ||, so this runs for a PVP host or for any FakePVP game; there the
        // enemy's MP is also advanced and capped here, and both values are written back to the
        // profiles.
        if (currentGameMode == GamePlayMode.PVP && Manager.PhotonNetworkManager.IsHost() || currentGameMode == GamePlayMode.FakePVP)
        {
            MPData mpData = Manager.UserProfileManager.PvpProfile.MpData;
            mpData.CurrentMP = playerMP;
            Manager.UserProfileManager.PvpProfile.MpData = mpData;

	        if (triggerTimer)
	        {
	            enemyData = Manager.UserProfileManager.EnemyProfile.MpData;
	            float genRate = (enemyData.GenMPRate <= 0)?0:(float)System.Math.Round(enemyData.GenMPRate, 2);
	            enemyData.CurrentMP += Time.deltaTime*genRate;
	            enemyData.CurrentMP = (float)Math.Min(enemyData.CurrentMP, enemyData.Capacity);
	            Manager.UserProfileManager.EnemyProfile.MpData = enemyData;
	        }
        }
    }

    void OnDestroy()
    {
        Manager.PhotonNetworkManager.CustomEventHandler -= HandleRequestUpgradeMP;
    }

	public bool IsMaxMPLevel()
	{
		// currentMPLevel is a zero-based index: with 4 configured levels, index 3 is the max
		// because 3+1 < 4 fails.
		if (currentMPLevel+1 < mpDef.LevelArray.Count)
			return false;
		return true;
	}

	private void UpdateLevelUpIndicator()
	{
		if (!IsMaxMPLevel())
		{
			// Places the marker at the share of the bar that the next upgrade costs: requireMP 50
			// of capacity 100 gives startX + 224 * 0.5 = startX + 112.
			mpLevelIndicator.localPosition = new Vector3((float)(mpLevelIndicatorStartX + mpBarMaxWidth[3] * requireMP / capacity), mpLevelIndicator.localPosition.y, mpLevelIndicator.localPosition.z);
		}
		else
		{
			// At the top level there is no further upgrade to mark, so the marker is hidden.
			mpLevelIndicator.gameObject.SetActiveRecursively(false);
		}
	}

	public bool UpgradeMPGenerator()
	{
		// MP is not compared with the cost here; the cost is subtracted and floored at 0, so 30 MP
		// against a cost of 50 leaves 0. The subtraction uses the old level's requireMP, so it has
		// to come before the new level's values are loaded below.
		if (currentMPLevel+1 < mpDef.LevelArray.Count){
			currentMPLevel ++;
			playerMP = Mathf.Max(0 ,playerMP - (float)requireMP);

			ObjectLevelDefinition level = (ObjectLevelDefinition)mpDef.LevelArray[currentMPLevel];
			genMPRate = double.Parse(level.GetAttributeValue("genRateInSecond"));
			requireMP = double.Parse(level.GetAttributeValue("requireMP"));
			capacity = double.Parse(level.GetAttributeValue("capacity"));
	        switch (currentGameMode)
	        {
	            // Only the networked modes mirror the player's new figures into PvpProfile; PVE
	            // keeps them in these fields only.
	            case GamePlayMode.PVP:
	            case GamePlayMode.FakePVP:
	                MPData pvpMpData = Manager.UserProfileManager.PvpProfile.MpData;
                    pvpMpData.GenMPRate = genMPRate;
                    pvpMpData.RequireMP = requireMP;
	                pvpMpData.Capacity = capacity;
                    pvpMpData.CurrentMP = playerMP;
                    pvpMpData.CurrentMPLevel = currentMPLevel;
	                Manager.UserProfileManager.PvpProfile.MpData = pvpMpData;
	                break;
	        }

            if (genMPRateChangeEvent != null) genMPRateChangeEvent.Invoke(UnitOwner.Player, (float)genMPRate);
            PlayUpLevelEffect(UnitOwner.Player);
            // Moves the marker to the new level's requireMP/capacity ratio, or hides it at the top
            // level.
            UpdateLevelUpIndicator();
			return true;

	   }

		return false;
	}

    public bool UpgradeEnemyMp()
    {
        // The enemy must hold at least RequireMP, and must not already be at the last level. On
        // success the updated enemyData is stored in EnemyProfile; the marker, which belongs to
        // the player's bar, is left alone.
        if (enemyData.CurrentMPLevel + 1 < mpDef.LevelArray.Count 
            && enemyData.CurrentMP >= enemyData.RequireMP)
        {
            enemyData.CurrentMPLevel++;
            enemyData.CurrentMP = Mathf.Max(0, enemyData.CurrentMP - (float)enemyData.RequireMP);

            ObjectLevelDefinition level = (ObjectLevelDefinition)mpDef.LevelArray[enemyData.CurrentMPLevel];
            enemyData.GenMPRate = double.Parse(level.GetAttributeValue("genRateInSecond"));
            enemyData.RequireMP = double.Parse(level.GetAttributeValue("requireMP"));
            enemyData.Capacity = double.Parse(level.GetAttributeValue("capacity"));
            Manager.UserProfileManager.EnemyProfile.MpData = enemyData;

            if (genMPRateChangeEvent != null) genMPRateChangeEvent.Invoke(UnitOwner.Enemy, (float)enemyData.GenMPRate);
            PlayUpLevelEffect(UnitOwner.Enemy);
            return true;

        }

        return false;
    }

    public void ChangeMPBar(Color color)
    {
        mpBar.color = color;
    }

    public void MaxCurrentMP()
    {
        // Update's clamp leaves this unchanged, since it equals capacity.
        playerMP = (float)capacity;
    }

    public void PlayDebuffEffect(bool trigger)
    {
        debuffIcon.enabled = trigger;
        // Reset rewinds the fade before it is enabled, so each trigger starts the tween from its
        // beginning.
        debuffTweenAlpha.Reset();
        debuffTweenAlpha.enabled = trigger;
    }

    [SerializeField]
    public GameObject levelup;

    public void PlayUpLevelEffect(UnitOwner unitOwner)
    {
        if (levelup == null) //UpLevel Prefab not found
        {
            Debug.LogWarning("Missing Levelup prefab");
            return;
        }

        // Uses whichever hero is summoned for that side; parenting the effect makes it move with
        // the hero.
        Hero unit = (unitOwner == UnitOwner.Player) ? unitManager.SummonedHero : unitManager.SummonedEnemyHero;

        GameObject lvObject = (GameObject)Instantiate(levelup, unit.transform.position, Quaternion.identity);
        lvObject.transform.parent = unit.transform;
    }

    public void SyncMPInfo(MPData mpData)
    {
        // Overwrites every local figure from the given data; the level-up marker is not moved
        // here.
        playerMP = mpData.CurrentMP;
        this.currentMPLevel = mpData.CurrentMPLevel;
        this.genMPRate = mpData.GenMPRate;
        this.requireMP = mpData.RequireMP;
        this.capacity = mpData.Capacity;
    }
    public void HandleRequestUpgradeMP(byte eventCode, Hashtable evData)
    {
        // Ignores events whose custom request code is not UpgradeMP, as well as those missing the
        // IsFromOwner flag.
        if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.UpgradeMP, evData))
            return;

        if (!evData.Contains((int)ParamKeyUpgradeMP.IsFromOwner))
        {
            Debug.Log("Require ParamKeyDataSync not found");
            return;
        }
        bool isFromOwner = (bool)evData[(int)ParamKeyUpgradeMP.IsFromOwner];
        // With the flag set, only the enemy's level-up effect plays and enemyData is not changed
        // here.
        if (isFromOwner)
        {
            PlayUpLevelEffect(UnitOwner.Enemy);
        }
        else
        {
            // Excute
            bool upgradeSuccess = UpgradeEnemyMp();

            // Send Response
            Hashtable resData = evData;
            // resData is the same Hashtable as evData, so the success flag and the updated
            // enemyData are added to the received event data, which is sent back as the response.
            // Hashtable.Add throws if either key is already present.
            resData.Add((int)ParamKeyUpgradeMP.UpgradeSuccess, upgradeSuccess);
            resData.Add((int)ParamKeyUpgradeMP.MPData, enemyData);
            Manager.ResponseManager.SendResponseUpgradeMP(evData);
        }

    }

}
