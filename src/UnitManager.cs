using UnityEngine;

/// <summary>
/// Spawns and keeps the battle's units: at the start the player's hero, the two portals and, against an opponent, its
/// hero; then the summons, the waves' enemies and the story's actors. A unit is built as its prefab would be: a root
/// object under its spawn name, and under it the body with its Character and its state machine, its hit box on its
/// side's body layer. A summon spends its side's MP; an enemy's death is passed to the wave resolver, the progress bar
/// and the drops.
/// </summary>
public class UnitManager : MonoBehaviour
{
	private const string UNIT_GRAPH = "Unit";
	private const string HERO_GRAPH = "Hero";
	/// <summary>
	/// The generated opponent's hero moves and fights by itself.
	/// </summary>
	private const string FAKE_HERO_GRAPH = "FakeHero";
	/// <summary>
	/// A summoner seeks its marker before it fights.
	/// </summary>
	private const string SUMMONER_GRAPH = "Summoner";
	private const string KEY_SUMMON = "summonKey";
	private const string KEY_REQUIRE_MP = "requireMP";
	/// <summary>
	/// How far in from the map's ends the portals stand; units spawn at their side's portal.
	/// </summary>
	private const float PORTAL_X = 100f;
	/// <summary>
	/// Spawns take turns on three lanes, this far apart, so that units do not stand on each other.
	/// </summary>
	private const float LANE_Y = 20f;
	private const float HERO_X = 300f;
	/// <summary>
	/// The size of a unit's hit box, which stands on the unit's feet.
	/// </summary>
	private static readonly Vector3 HIT_BOX = new Vector3(100f, 150f, 1f);
	/// <summary>
	/// A portal's hit box, as wide as its castle: the units that walk up to it stand within reach of it.
	/// </summary>
	private static readonly Vector3 PORTAL_HIT_BOX = new Vector3(600f, 300f, 1f);

	private Hero summonedHero;
	private Hero summonedEnemyHero;
	private Character homePortal;
	private Character enemyPortal;
	private UnitCounter unitCounter = new UnitCounter();
	private EnvManager envManager;
	private ProgressBar progressBar;
	private int spawnCount;
	private int laneCount;

	public Hero SummonedHero
	{
		get { return summonedHero; }
	}

	public Hero SummonedEnemyHero
	{
		get { return summonedEnemyHero; }
	}

	public Character HomePortal
	{
		get { return homePortal; }
	}

	public Character EnemyPortal
	{
		get { return enemyPortal; }
	}

	public UnitCounter UnitCounter
	{
		get { return unitCounter; }
	}

	public ProgressBar ProgressBar
	{
		get
		{
			if (progressBar == null)
			{
				progressBar = (ProgressBar)FindObjectOfType(typeof(ProgressBar));
			}
			return progressBar;
		}
	}

	/// <summary>
	/// The hero and the portals stand from the start, before any other part of the battle looks for them.
	/// </summary>
	void Awake()
	{
		envManager = GetComponent<EnvManager>();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Definition baseDef = Manager.EnvUnitConfig.BaseDef;
		homePortal = Build("HomePortal", new Vector3(envManager.BgBound.xMin + PORTAL_X, 0f, 0f), UnitOwner.Player, typeof(Character), null);
		Manager.ArmyUnitConfig.SetupConfig(baseDef, homePortal, int.Parse(profile.GetCurrectLevel(Manager.EnvUnitConfig, baseDef.Key).LevelNum));
		enemyPortal = Build("EnemyPortal", new Vector3(envManager.BgBound.xMax - PORTAL_X, 0f, 0f), UnitOwner.Enemy, typeof(Character), null);
		Manager.ArmyUnitConfig.SetupConfig(baseDef, enemyPortal, 1);
		unitCounter.AddUnit(enemyPortal);

		summonedHero = SpawnHero("Hero", profile.HeroKey, profile.HeroLevel, UnitOwner.Player);
		foreach (string spKey in profile.SelectedSP)
		{
			summonedHero.SpDef.Add(Manager.SpConfig.GetDefinitionByInternalKey(spKey));
		}
		SetupSkillBar(profile);
		if (profile.GameMode != GamePlayMode.PVE)
		{
			// The opponent's hero waits until the player takes control.
			summonedEnemyHero = SpawnHero("EnemyHero", Manager.UserProfileManager.EnemyProfile.HeroKey, 1, UnitOwner.Enemy);
			// The opponent's skills, as its hero has them.
			summonedEnemyHero.SpDef = Manager.SpConfig.GetHeroSPList(Manager.UserProfileManager.EnemyProfile.HeroKey);
			summonedEnemyHero.Fsm.enabled = false;
			unitCounter.AddUnit(summonedEnemyHero);
		}
	}

	private Hero SpawnHero(string name, string heroKey, int level, UnitOwner owner)
	{
		float x = owner == UnitOwner.Player ? envManager.BgBound.xMin + HERO_X : envManager.BgBound.xMax - HERO_X;
		bool generated = owner == UnitOwner.Enemy && Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP;
		Hero hero = (Hero)Build(name, new Vector3(x, 0f, 0f), owner, typeof(Hero), generated ? FAKE_HERO_GRAPH : HERO_GRAPH);
		hero.gameObject.AddComponent<SpecialAttackPool>();
		if (generated)
		{
			hero.gameObject.AddComponent<Vision>();
		}
		Manager.ArmyUnitConfig.SetupConfig(Manager.ArmyUnitConfig.GetDefinitionByInternalKey(heroKey), hero, level);
		return hero;
	}

	/// <summary>
	/// The skill bar, in button order: a button for each selected skill, empty ones up to the skill slots the player
	/// has, the rest locked.
	/// </summary>
	private void SetupSkillBar(UserProfile profile)
	{
		SkillButton[] buttons = GameObject.Find("SkillControl").GetComponentsInChildren<SkillButton>();
		System.Array.Sort(buttons);
		for (int i = 0; i < buttons.Length; i++)
		{
			if (i < summonedHero.SpDef.Count)
			{
				buttons[i].SetupButton(summonedHero.SpDef[i], i);
			}
			else if (i < profile.SpSlotLimit)
			{
				buttons[i].EmptyButton();
			}
			else
			{
				buttons[i].LockButton();
			}
		}
	}

	private Character Build(string name, Vector3 position, UnitOwner owner, System.Type kind, string graph)
	{
		GameObject root = new GameObject(name);
		root.transform.position = position;
		GameObject body = new GameObject("Body");
		body.transform.parent = root.transform;
		body.transform.localPosition = Vector3.zero;
		body.AddComponent<Rigidbody>();
		body.AddComponent<SkeletonAnimation>();
		GameObject colliders = new GameObject("Colliders");
		colliders.transform.parent = body.transform;
		GameObject hitBox = new GameObject("Body");
		hitBox.transform.parent = colliders.transform;
		hitBox.layer = (int)(owner == UnitOwner.Player ? CustomLayer.AllyBody : CustomLayer.EnemyBody);
		BoxCollider box = hitBox.AddComponent<BoxCollider>();
		box.size = graph != null ? HIT_BOX : PORTAL_HIT_BOX;
		box.center = new Vector3(0f, box.size.y / 2f, 0f);
		Character unit = (Character)body.AddComponent(kind);
		unit.UnitOwner = owner;
		if (graph != null)
		{
			PlayMakerFSM fsm = body.AddComponent<PlayMakerFSM>();
			fsm.Load(graph);
			fsm.FsmVariables.GetFsmGameObject("root").Value = root;
		}
		return unit;
	}

	private float RequireMP(Definition unitDef)
	{
		string requireMP = unitDef.GetAttributeValue(KEY_REQUIRE_MP);
		return requireMP == null ? 0f : float.Parse(requireMP);
	}

	/// <summary>
	/// The player has the MP the unit costs.
	/// </summary>
	public bool AbleSummonUnit(string unitKey)
	{
		return AbleSummonUnit(UnitOwner.Player, unitKey);
	}

	/// <summary>
	/// The side has the MP the unit costs: the player's generator, or the opponent's copy in the enemy profile.
	/// </summary>
	public bool AbleSummonUnit(UnitOwner owner, string unitKey)
	{
		float mp = owner == UnitOwner.Player ? MPGenerator.PlayerMP : Manager.UserProfileManager.EnemyProfile.MpData.CurrentMP;
		return mp >= RequireMP(Manager.ArmyUnitConfig.GetDefinitionByInternalKey(unitKey));
	}

	public string GetNextSummonUnitName(UnitOwner owner, string unitKey)
	{
		spawnCount++;
		return owner + "_" + unitKey + "_" + spawnCount.ToString("00");
	}

	/// <summary>
	/// At the side's portal, on the next of the lanes.
	/// </summary>
	public Vector3 GetNextSpawnPosition(Definition unitDef, UnitOwner owner)
	{
		float x = owner == UnitOwner.Player ? envManager.BgBound.xMin + PORTAL_X : envManager.BgBound.xMax - PORTAL_X;
		laneCount++;
		return new Vector3(x, -LANE_Y * (laneCount % 3), 0f);
	}

	/// <summary>
	/// The player's summon of a unit of the selected army.
	/// </summary>
	public GameObject UnitSpawn(string unitKey)
	{
		Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(unitKey);
		return UnitSpawn(unitDef, GetNextSpawnPosition(unitDef, UnitOwner.Player), UnitOwner.Player);
	}

	/// <summary>
	/// A summoner's minion.
	/// </summary>
	public GameObject UnitSpawn(string unitKey, Vector3 position, UnitOwner owner)
	{
		return UnitSpawn(Manager.ArmyUnitConfig.GetDefinitionByInternalKey(unitKey), position, owner);
	}

	public GameObject UnitSpawn(Definition unitDef, Vector3 position, UnitOwner owner, bool applyConfig = true)
	{
		return UnitSpawn(GetNextSummonUnitName(owner, unitDef.Key), unitDef, position, owner, applyConfig);
	}

	/// <summary>
	/// Builds the unit and, unless told not to, gives it its level's stats: the player's level of it, level 1 for
	/// the enemy side. The unit's cost in MP is taken from its side (the enemy side pays only against an opponent).
	/// Returns the unit's root object.
	/// </summary>
	public GameObject UnitSpawn(string spawnName, Definition unitDef, Vector3 position, UnitOwner owner = UnitOwner.Player, bool applyConfig = true)
	{
		Character unit = Build(spawnName, position, owner, typeof(Character), unitDef.GetAttributeValue(KEY_SUMMON) != null ? SUMMONER_GRAPH : UNIT_GRAPH);
		if (applyConfig)
		{
			Manager.ArmyUnitConfig.SetupConfig(unitDef, unit, UnitLevel(unitDef, owner));
		}
		SpendMP(unitDef, owner);
		unitCounter.AddUnit(unit);
		if (owner == UnitOwner.Enemy)
		{
			unit.unitDeadEvent += GetComponent<WaveResolver>().UnitDead;
			if (ProgressBar != null)
			{
				unit.unitDeadEvent += ProgressBar.UnitDead;
			}
			unit.unitDeadEvent += GetComponent<DropItemsManager>().UnitDead;
		}
		// Last, so that the handlers above still find the unit counted.
		unit.unitDeadEvent += UnitDead;
		return unit.transform.parent.gameObject;
	}

	private int UnitLevel(Definition unitDef, UnitOwner owner)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		ObjectLevelDefinition level;
		if (owner == UnitOwner.Player && (profile.AllArmyLevel.TryGetValue(unitDef.Key, out level) || profile.AllAutoHeroLevel.TryGetValue(unitDef.Key, out level)) && int.Parse(level.LevelNum) > 0)
		{
			return int.Parse(level.LevelNum);
		}
		return 1;
	}

	private void SpendMP(Definition unitDef, UnitOwner owner)
	{
		if (owner == UnitOwner.Player)
		{
			MPGenerator.PlayerMP -= RequireMP(unitDef);
		}
		else if (Manager.UserProfileManager.GetSelectedProfile().GameMode != GamePlayMode.PVE)
		{
			MPData enemyData = Manager.UserProfileManager.EnemyProfile.MpData;
			enemyData.CurrentMP -= RequireMP(unitDef);
			Manager.UserProfileManager.EnemyProfile.MpData = enemyData;
		}
	}

	private void UnitDead(object sender)
	{
		unitCounter.RemoveUnit((Character)sender);
	}
}
