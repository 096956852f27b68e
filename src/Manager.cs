/*
 * Holds the game's shared services behind static properties. The MonoBehaviour managers are
 * components of one GameObject, which the ManagerObject getter creates the first time any of them
 * is read and which is kept across scene loads. Each of their properties looks its component up on
 * that object again. Configurations and the plain-class managers are each constructed on first
 * read, stored in a static field and returned from then on, so they outlive scenes as well.
 * Nothing is made until something asks for it.
 */
using UnityEngine;
using GameConfigure;

/// <summary>
/// The game's hub: one persistent object that carries the managers, made on first use, and the
/// configurations, loaded on first use.
/// </summary>
public static class Manager
{
	public enum Store
	{
		Google,
		Amazon
	}

	public const string Version = "1.0.0";

	/// <summary>
	/// The store the game was built for, by name.
	/// </summary>
	public static string CurrentStore = Store.Google.ToString();

	/// <summary>
	/// Unity's overloaded null check applies here, so a destroyed object also reads as null and the
	/// getter would build a new one with new managers.
	/// </summary>
	private static GameObject managerObject;
	private static ArmyUnitConfiguration armyUnitConfig;
	private static SpecialAttackConfiguration spConfig;
	private static ItemConfiguration itemConfig;
	private static EnvUnitConfiguration envUnitConfig;
	private static GameConfiguration gameConfig;
	private static DungeonConfiguration dungeonConfig;
	private static LevelConfiguration levelConfig;
	private static PackageConfiguration packageConfig;
	private static GiftConfiguration giftConfig;
	private static StoryboardConfiguration storyboardConfig;
	private static PopupConfiguration popupConfig;

	/// <summary>
	/// The managers are added in the order their Awake needs them: the profile first.
	/// </summary>
	private static GameObject ManagerObject
	{
		get
		{
			if (managerObject == null)
			{
				// Assigned before any component is added because AddComponent runs each
				// component's Awake at once. An Awake that reads a Manager property reenters this
				// getter, which then returns this object instead of building a second.
				managerObject = new GameObject("Manager");
				// Without this the first scene change would destroy the managers and all their
				// state.
				Object.DontDestroyOnLoad(managerObject);
				managerObject.AddComponent<UserProfileManager>();
				managerObject.AddComponent<SceneManager>();
				managerObject.AddComponent<PopupManager>();
				managerObject.AddComponent<AudioEngine>();
				managerObject.AddComponent<UpgradeManager>();
				managerObject.AddComponent<M2Wrapper>();
				// Must stay ahead of ResponseManager, whose Awake subscribes to
				// Manager.PhotonNetworkManager; added after it, GetComponent would give null there
				// and the subscription would throw.
				managerObject.AddComponent<PhotonNetworkManager>();
				managerObject.AddComponent<NetworkEventManager>();
				managerObject.AddComponent<ResponseManager>();
				managerObject.AddComponent<DramaDirector>();
			}
			return managerObject;
		}
	}

	public static UserProfileManager UserProfileManager
	{
		// The lookup is repeated on every read; nothing is cached here.
		get { return ManagerObject.GetComponent<UserProfileManager>(); }
	}

	public static SceneManager SceneManager
	{
		get { return ManagerObject.GetComponent<SceneManager>(); }
	}

	public static PopupManager PopupManager
	{
		get { return ManagerObject.GetComponent<PopupManager>(); }
	}

	public static AudioEngine Audio
	{
		get { return ManagerObject.GetComponent<AudioEngine>(); }
	}

	public static UpgradeManager UpgradeManager
	{
		get { return ManagerObject.GetComponent<UpgradeManager>(); }
	}

	public static M2Wrapper M2Wrapper
	{
		get { return ManagerObject.GetComponent<M2Wrapper>(); }
	}

	public static ArmyUnitConfiguration ArmyUnitConfig
	{
		get
		{
			// Constructed on the first read only, so whatever the constructor does happens then,
			// and later reads share the one instance.
			if (armyUnitConfig == null) armyUnitConfig = new ArmyUnitConfiguration();
			return armyUnitConfig;
		}
	}

	public static SpecialAttackConfiguration SpConfig
	{
		get
		{
			if (spConfig == null) spConfig = new SpecialAttackConfiguration();
			return spConfig;
		}
	}

	public static ItemConfiguration ItemConfig
	{
		get
		{
			if (itemConfig == null) itemConfig = new ItemConfiguration();
			return itemConfig;
		}
	}

	public static EnvUnitConfiguration EnvUnitConfig
	{
		get
		{
			if (envUnitConfig == null) envUnitConfig = new EnvUnitConfiguration();
			return envUnitConfig;
		}
	}

	public static GameConfiguration GameConfig
	{
		get
		{
			if (gameConfig == null) gameConfig = new GameConfiguration();
			return gameConfig;
		}
	}

	public static DungeonConfiguration DungeonConfig
	{
		get
		{
			if (dungeonConfig == null) dungeonConfig = new DungeonConfiguration();
			return dungeonConfig;
		}
	}

	public static LevelConfiguration LevelConfig
	{
		get
		{
			if (levelConfig == null) levelConfig = new LevelConfiguration();
			return levelConfig;
		}
	}

	public static PackageConfiguration PackageConfig
	{
		get
		{
			if (packageConfig == null) packageConfig = new PackageConfiguration();
			return packageConfig;
		}
	}

	public static GiftConfiguration GiftConfig
	{
		get
		{
			if (giftConfig == null) giftConfig = new GiftConfiguration();
			return giftConfig;
		}
	}

	public static StoryboardConfiguration StoryboardConfig
	{
		get
		{
			if (storyboardConfig == null) storyboardConfig = new StoryboardConfiguration();
			return storyboardConfig;
		}
	}

	public static PopupConfiguration PopupConfig
	{
		get
		{
			if (popupConfig == null) popupConfig = new PopupConfiguration();
			return popupConfig;
		}
	}

	private static PanelManager panelManager;

	public static PanelManager PanelManager
	{
		get
		{
			// PanelManager, DailyRewardManager, AchievementManager, RequestManager and
			// FacebookWrapper are plain objects, not components, so they follow the same
			// construct-on-first-read pattern instead of living on the manager object.
			if (panelManager == null) panelManager = new PanelManager();
			return panelManager;
		}
	}

	private static DailyRewardManager dailyRewardManager;

	public static DailyRewardManager DailyRewardManager
	{
		get
		{
			if (dailyRewardManager == null) dailyRewardManager = new DailyRewardManager();
			return dailyRewardManager;
		}
	}

	public static DramaDirector DramaDirector
	{
		get { return ManagerObject.GetComponent<DramaDirector>(); }
	}

	private static AchievementManager achManager;

	public static AchievementManager AchManager
	{
		get
		{
			if (achManager == null) achManager = new AchievementManager();
			return achManager;
		}
	}

	private static RequestManager requestManager;
	private static FacebookWrapper facebookWrapper;

	public static PhotonNetworkManager PhotonNetworkManager
	{
		get { return ManagerObject.GetComponent<PhotonNetworkManager>(); }
	}

	public static NetworkEventManager NetworkEventManager
	{
		get { return ManagerObject.GetComponent<NetworkEventManager>(); }
	}

	public static RequestManager RequestManager
	{
		get
		{
			if (requestManager == null) requestManager = new RequestManager();
			return requestManager;
		}
	}

	public static ResponseManager ResponseManager
	{
		get { return ManagerObject.GetComponent<ResponseManager>(); }
	}

	public static FacebookWrapper FacebookWrapper
	{
		get
		{
			if (facebookWrapper == null) facebookWrapper = new FacebookWrapper();
			return facebookWrapper;
		}
	}
}
