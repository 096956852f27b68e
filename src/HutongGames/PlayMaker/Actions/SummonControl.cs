using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Game Logic - Main Game")]
	[Tooltip("Summon Control")]
	public class SummonControl : FsmStateAction
	{
		/// <summary>
		/// Sentinel written into the summonInterval FSM float to freeze all summoning; while it
		/// holds, presses are refused and no cooldown counts down.
		/// </summary>
		public const float SUMMON_LOCK = -10f;

		[RequiredField]
		[CheckForComponent(typeof(UnitManager))]
		[Tooltip("Find Unit Manager to summon unit")]
		public FsmOwnerDefault UnitManagerObject;
		private UnitManager unitManager;
		public FsmFloat summonInterval = 0;
		List<float> coolDownTimer;

		List<float> enemyCoolDownTimer;
		List<float> enemyCoolDownTime;
		/// <summary>
		/// Seconds until the simulated opponent's next random summon attempt; reset to a new 4 to 6
		/// second draw each time it runs out.
		/// </summary>
		float timeRemaining = Random.Range(4f, 6f);
		UserProfileManager userProfileMgr;
		UserProfile userProfile;
		List<string> summonList;
		int spawnCount = 0;
		SummonButton[] summonButtons;
		AutoHeroSummonButton[] heroSummonButtons;
		bool trigger = false;
		Vector2 scrollViewVector = Vector2.zero;
		Vector2 enemyScrollViewVector = Vector2.zero;
		public bool tutorialMode = false;
		/// <summary>
		/// The tutorial's army: only the first slot holds a unit; the other six, one a button, are locked.
		/// </summary>
		public static readonly string[] TUTORIAL_ARMY = { "G01", "Lock", "Lock", "Lock", "Lock", "Lock", "Lock" };
		int strongestUnit = 0;

		public override void Awake()
		{
			// OnFixedUpdate below only runs when this flag is set, and it is what ticks every
			// cooldown timer and refreshes the buttons.
			Fsm.HandleFixedUpdate = true;
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(UnitManagerObject);
			unitManager = go.GetComponent<UnitManager>();

			userProfileMgr = Manager.UserProfileManager;
			Definition gameConfig = Manager.GameConfig.GetDefinitionByInternalKey("game");
			summonInterval = Fsm.GetFsmFloat("summonInterval");
			// The FSM variable is fetched by name and then overwritten from game config, so any
			// other action reading summonInterval sees this value.
			summonInterval.Value = float.Parse(gameConfig.AttributeMap["summonCoolDownTime"] as string);
			List<SummonButton> sumButtonList = new List<SummonButton>();
			summonButtons = GameObject.Find("SummonControl").GetComponentsInChildren<SummonButton>();
			sumButtonList.AddRange(summonButtons);
		
			for (int i = 0; i < sumButtonList.Count; i++)
			{
				sumButtonList[i].FilledButton.AllowPress = false;
				sumButtonList[i].FilledButton.enabled = true;
				sumButtonList[i].summonControl = this;
				sumButtonList[i].enabled = true;
				sumButtonList[i].collider.enabled = true;
			}
			userProfile = userProfileMgr.GetSelectedProfile();
			tutorialMode = LevelManager.IsTutorial;
			
			if (!tutorialMode)
			{
				summonList = userProfile.SelectedSummonArmy;
			}
			else
			{
				summonList = new List<string>(TUTORIAL_ARMY);
			}
		
			// Seven slots, indexed by each button's coolDownTimerIndex, which SummonSetup sets to
			// the button's position; more than seven buttons would index past the end.
			coolDownTimer = new List<float>(new float[7] {
				0,
				0,
				0,
				0,
				0,
				0,
				0
			});
			// Subscribes on every state entry; OnExit removes it, so re-entering the state adds it once.
			Manager.PhotonNetworkManager.CustomEventHandler += new PhotonNetworkManager.PhotonCustomEventHandler(HandleResponseSummonUnit);

			// The simulated opponent gets its own timers, one per entry of its army, in the same
			// order as SelectedSummonArmy.
			if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
			{
				enemyCoolDownTimer = new List<float>();
				enemyCoolDownTime = new List<float>();
				var list = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
				float maxRequireMP = 0;
				for (int i = 0; i < list.Count; i++)
				{
					var key = list[i];
					var def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);
					var requireMP = float.Parse(def.AttributeMap["requireMP"] as string);

					enemyCoolDownTimer.Add(0);
					enemyCoolDownTime.Add(float.Parse(def.GetAttributeValue("coolDownTime")));
					// The unit with the highest requireMP is picked as "strongest"; on a tie the
					// earlier index wins. Example: costs 3, 5, 5 give index 1.
					if(requireMP > maxRequireMP)
					{
						maxRequireMP = requireMP;
						strongestUnit = i;
					}

				}
			}
		}

		public override void OnUpdate()
		{
			if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
			{
				// Outside the random-summon tick, the opponent spends each frame retrying its
				// strongest unit, so that unit goes out whenever its cooldown and AbleSummonUnit
				// allow.
				timeRemaining -= Time.deltaTime;
				if (timeRemaining < 0)
				{
					timeRemaining = Random.Range(4f, 6f);
					EnemyRandomSummon();
				}
				else
				{
					var key = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy[strongestUnit];
					if (enemyCoolDownTimer[strongestUnit] <= 0 && unitManager.AbleSummonUnit(UnitOwner.Enemy, key))
					{
						enemyCoolDownTimer[strongestUnit] = enemyCoolDownTime[strongestUnit];

						var def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);
						var name = unitManager.GetNextSummonUnitName(UnitOwner.Enemy, key);
						unitManager.UnitSpawn(name, def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
					}
				}
			}

		}

		public override void OnExit()
		{
			Manager.PhotonNetworkManager.CustomEventHandler -= new PhotonNetworkManager.PhotonCustomEventHandler(HandleResponseSummonUnit);
			// heroSummonButtons is never assigned here, so this cleanup only runs if it is set
			// elsewhere.
			if (heroSummonButtons != null && summonButtons != null)
			{
				List<SummonButton> sumButtonList = new List<SummonButton>(heroSummonButtons);
				sumButtonList.AddRange(summonButtons);
				for (int i = 0; i < sumButtonList.Count; i++)
				{
					sumButtonList[i].summonControl = null;
					sumButtonList[i].FilledButton.allowPress = false;
					sumButtonList[i].FilledButton.TriggerButton(false);
					sumButtonList[i].FilledButton.Label.text = string.Empty;
				}
		
				// init cooldown timer
				for (int i = 0; i < coolDownTimer.Count; i++)
				{
					coolDownTimer[i] = 0;
				}
			}
		}

		public GameObject PressedSummonButton(int summonIndex, int coolDownTimerIndex)
		{
			// A press needs three things: the unit manager permits the unit, the button's slot
			// cooldown has run out, and summoning is not locked.
			if (unitManager.AbleSummonUnit(summonList[summonIndex]) &&
				coolDownTimer[coolDownTimerIndex] <= 0 && summonInterval.Value != SUMMON_LOCK)
			{
				if (userProfile.GameMode == GamePlayMode.PVP)
				{
					// Send event to PhotonNetworkManager to summon unit
					Hashtable eventData = new Hashtable();					
					eventData.Add(ParamKeySummonEvent.AllowSummon, true);
					eventData.Add(ParamKeySummonEvent.SummonIndex, summonIndex);
					eventData.Add(ParamKeySummonEvent.CoolDownTimerIndex, coolDownTimerIndex);

					// In PVP the host spawns at once and relays the event with the owner flipped
					// to Enemy, since the player's unit is the enemy on the other device; a guest
					// only asks and spawns nothing until the response arrives.
					if (Manager.PhotonNetworkManager.IsHost())
					{
						// unitOwner always is Player
						GameObject unit = SummonUnit(summonIndex, coolDownTimerIndex, UnitOwner.Player);
						eventData.Add(ParamKeySummonEvent.UnitOwner, UnitOwner.Enemy);
						eventData.Add(ParamKeySummonEvent.SummonPosition, unit.transform.position);

						Manager.ResponseManager.SendResponseSummon(eventData);
					}
					else
					{
						// Sned Request for server to summon
						// unitOwner always is Player
						// summonPosition is zero
						eventData.Add(ParamKeySummonEvent.UnitOwner, UnitOwner.Player);
						eventData.Add(ParamKeySummonEvent.SummonPosition, Vector3.zero);
						Manager.RequestManager.SendRequestSummon(eventData);
					}
				}
				else
				{
					// Only the offline path returns the unit; both PVP paths fall through and
					// return null.
					return SummonUnit(summonIndex, coolDownTimerIndex, UnitOwner.Player);
				}
			}

			return null;
		}

		public GameObject SummonUnit(int summonIndex, int coolDownTimerIndex, UnitOwner unitOwner)
		{
			GameObject unit = null;
			if (unitOwner == UnitOwner.Player)
			{
				unit = unitManager.UnitSpawn(summonList[summonIndex]);

				// trigger cooldown
				List<SummonButton> sumButtonList = new List<SummonButton>();
				sumButtonList.AddRange(summonButtons);
				foreach (var sumButton in sumButtonList)
				{
					// Every button sharing this summonIndex starts its fill and takes its own
					// coolDownTime; the slot timer keeps the value from the last match.
					if (sumButton.SummonIndex == summonIndex)
					{
						sumButton.FilledButton.TriggerButton(true);
						sumButton.FilledButton.FillDuration = sumButton.coolDownTime;
						coolDownTimer[coolDownTimerIndex] = sumButton.coolDownTime;
					}
				}

				// In FakePVP each player summon also prompts an opponent summon attempt, on top of
				// the timed ones.
				if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
				{
					EnemyRandomSummon();
				}
			}
			else
			{
				// Non-player summons index the enemy army rather than summonList, so summonIndex
				// must be valid for the opponent's list.
				var key = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy[summonIndex];
				var def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);
				unit = unitManager.UnitSpawn(def, unitManager.GetNextSpawnPosition(def, unitOwner), unitOwner);
			}

			if (unit != null)
			{
				Manager.Audio.SoundControl.PlaySFX(2, false);
			}

			return unit;
		}

		void EnemyRandomSummon()
		{
			var list = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
			var randomIndex = Random.Range(0, list.Count);
			var key = list[randomIndex];
			if (enemyCoolDownTimer[randomIndex] <= 0 && unitManager.AbleSummonUnit(UnitOwner.Enemy, key))
			{
				enemyCoolDownTimer[randomIndex] = enemyCoolDownTime[randomIndex];

				var def = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key);
				var name = unitManager.GetNextSummonUnitName(UnitOwner.Enemy, key);
				unitManager.UnitSpawn(name, def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
			}
		}

		public override void OnFixedUpdate()
		{
			// update coolDownTimer
			if (coolDownTimer != null)
			{
				for (int i = 0; i < coolDownTimer.Count; i++)
				{
					// Timers stop while summoning is locked and resume from where they were once
					// it is lifted.
					if (coolDownTimer[i] > 0 && Fsm.GetFsmFloat("summonInterval").Value != SUMMON_LOCK)
					{
						coolDownTimer[i] -= Time.deltaTime;
					}
				}
			}
			UpdateSummonButton();

			// enemyCoolDownTimer only exists when OnEnter saw FakePVP, so this relies on the mode
			// not changing mid-state.
			if(userProfile.GameMode == GamePlayMode.FakePVP)
			{
				for (int i = 0; i < enemyCoolDownTimer.Count; i++)
				{
					if (enemyCoolDownTimer[i] > 0 && Fsm.GetFsmFloat("summonInterval").Value != SUMMON_LOCK)
					{
						enemyCoolDownTimer[i] -= Time.deltaTime;
					}
				}
			}

		}

		void UpdateSummonButton()
		{
			List<SummonButton> sumButtonList = new List<SummonButton>();
			sumButtonList.AddRange(summonButtons);
			for (int i = 0; i < sumButtonList.Count; i++)
			{
				// -1 marks an empty or locked slot, set by SummonSetup.
				if (sumButtonList[i].summonIndex == -1)
				{
					continue;
				}

				bool enable = unitManager.AbleSummonUnit(summonList[sumButtonList[i].summonIndex]);
				if (enable && !sumButtonList[i].FilledButton.filling && Fsm.GetFsmFloat("summonInterval").Value != SUMMON_LOCK)
				{
					if (sumButtonList[i].Disabled)
					{
						sumButtonList[i].DisableButton(false);
						sumButtonList[i].PlayReadyEffect(true);
					}
				}
				else
				{
					sumButtonList[i].FilledButton.allowPress = false;

					// A button that is allowed but still filling is left as it is, so the cooldown
					// fill can keep drawing; any other blocked button is disabled.
					if (!(enable && sumButtonList[i].FilledButton.filling))
					{
						if (!sumButtonList[i].Disabled)
						{
							sumButtonList[i].DisableButton(true);
							sumButtonList[i].PlayReadyEffect(false);
						}
					}
				}
			}
		}

		public void HandleResponseSummonUnit(byte eventCode, Hashtable evData)
		{
			// The shared Photon event handler fires for all custom events; anything that is not a
			// summon response is ignored here.
			if (!Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.SummonUnit, evData)) return;

			if (!evData.Contains((int)ParamKeySummonEvent.AllowSummon) ||
				!evData.Contains((int)ParamKeySummonEvent.SummonPosition) ||
				!evData.Contains((int)ParamKeySummonEvent.SummonIndex) ||
				!evData.Contains((int)ParamKeySummonEvent.CoolDownTimerIndex))
			{
				Debug.Log("request missing parameter");
				Debug.Log(!evData.Contains((int)ParamKeySummonEvent.AllowSummon));
				Debug.Log(!evData.Contains((int)ParamKeySummonEvent.SummonPosition));
				Debug.Log(!evData.Contains((int)ParamKeySummonEvent.SummonIndex));
				Debug.Log(!evData.Contains((int)ParamKeySummonEvent.CoolDownTimerIndex));
				return;
			}

			if ((bool)evData[(int)ParamKeySummonEvent.AllowSummon])
			{
				int summonIndex = (int)evData[(int)ParamKeySummonEvent.SummonIndex];
				int coolDownTimerIndex = (int)evData[(int)ParamKeySummonEvent.CoolDownTimerIndex];
				UnitOwner unitOwner = (UnitOwner)(int)evData[(int)ParamKeySummonEvent.UnitOwner];

				// Checked against summonList even when the owner is Enemy, so an enemy index must
				// also fit the player's list.
				if (summonIndex < 0 || summonIndex >= summonList.Count)
				{
					Debug.Log("summon index out of range: " + summonIndex);
					return;
				}

				if (unitOwner == UnitOwner.Player)
				{
					if (coolDownTimerIndex < 0 || coolDownTimerIndex >= coolDownTimer.Count)
					{
						Debug.Log("cooldown timer index out of range: " + coolDownTimerIndex);
						return;
					}
				}
				else
				{
					var enemySummonList = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
					if (enemySummonList == null || summonIndex >= enemySummonList.Count)
					{
						Debug.Log("enemy summon index out of range: " + summonIndex);
						return;
					}
				}

				// The log reads summonList even for enemy summons.
				Debug.Log("Client summon " + summonList[summonIndex] + " " + unitOwner);
				SummonUnit(summonIndex, coolDownTimerIndex, unitOwner);
			}
		}

		/// <summary>
		/// Not an override, so Unity never calls it by itself; it is a debug spawner drawn only if
		/// something calls it.
		/// </summary>
		public void OnGUI2()
		{
			if (trigger)
			{
				GUI.color = new Color(0, 0, 0, 1);
			}
			else
			{
				GUI.color = new Color(0, 0, 0, 0);
			}
			if (GUI.Button(new Rect(0, 250, 80, 40), "Army"))
				trigger = !trigger;
			if (GUI.Button(new Rect(Screen.width - 80, 250, 80, 40), "Enemy"))
				trigger = !trigger;

			if (trigger)
			{
				// Content height leaves one extra 50-unit row for the "All" button. Example: 6
				// units give 350.
				scrollViewVector = GUI.BeginScrollView(new Rect(0, 300, 100, 200), scrollViewVector, new Rect(0, 0, 100, (Manager.ArmyUnitConfig.GetArmuUnitList().Count + 1) * 50));

				int j = 0;
				foreach (Definition def in Manager.ArmyUnitConfig.GetArmuUnitList())
				{
					if ((string)def.AttributeMap["unitType"] == "SummonUnit")
					{
						if (GUI.Button(new Rect(0, 50 * j, 80, 40), def.Key))
						{
							spawnCount++;
							unitManager.UnitSpawn(def.Key + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Player));
						}
						j++;
					}
				}
				if (GUI.Button(new Rect(0, 50 * j + 1, 80, 40), "All"))
				{
					foreach (Definition def in Manager.ArmyUnitConfig.GetArmuUnitList())
					{
						if ((string)def.AttributeMap["unitType"] == "SummonUnit")
						{
							spawnCount++;
							unitManager.UnitSpawn(def.Key + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Player));
						}
					}
				}
				GUI.EndScrollView();

				enemyScrollViewVector = GUI.BeginScrollView(new Rect(Screen.width - 100, 300, 100, 200), enemyScrollViewVector, new Rect(0, 0, 100, (Manager.ArmyUnitConfig.GetEnemyUnitList().Count + 1) * 50));

				j = 0;
				foreach (Definition def in Manager.ArmyUnitConfig.GetEnemyUnitList())
				{
					if (GUI.Button(new Rect(0, 50 * j, 80, 40), def.Key))
					{
						spawnCount++;
						unitManager.UnitSpawn(def.Key + "_" + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
					}
					j++;
				}

				if (GUI.Button(new Rect(0, 50 * j + 1, 80, 40), "All"))
				{
					foreach (Definition def in Manager.ArmyUnitConfig.GetEnemyUnitList())
					{
						spawnCount++;
						unitManager.UnitSpawn(def.Key + spawnCount.ToString("00"), def, unitManager.GetNextSpawnPosition(def, UnitOwner.Enemy), UnitOwner.Enemy);
					}
				}

				GUI.EndScrollView();
			}
		}
	}

	[ActionCategory("Game Logic - Main Game")]
	[Tooltip("Setup summon UI")]
	public class SummonSetup : FsmStateAction
	{
		[Tooltip("Find Unit Manager to summon unit")]
		public FsmOwnerDefault UnitManagerObject;

		public override void Reset()
		{		
		}

		/// <summary>
		/// Lays out the buttons but leaves each one disabled and non-clickable;
		/// SummonControl.OnEnter enables them later.
		/// </summary>
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(UnitManagerObject);
			UnitManager unitManager = go.GetComponent<UnitManager>();
			UserProfile userProfile = Manager.UserProfileManager.GetSelectedProfile();

			AutoHeroSummonButton[] heroSumButtons = null;
			List<SummonButton> sumButtonList = new List<SummonButton>();		

			heroSumButtons = new AutoHeroSummonButton[2];
			SummonButton[] summonButtons = GameObject.Find("SummonControl").GetComponentsInChildren<SummonButton>();
	
			sumButtonList.AddRange(summonButtons);				

			Definition gameConfig = Manager.GameConfig.GetDefinitionByInternalKey("game");
			FsmFloat summonInterval = Fsm.GetFsmFloat("summonInterval");
			summonInterval.Value = float.Parse(gameConfig.AttributeMap["summonCoolDownTime"] as string);

			List<string> SummonList = LevelManager.IsTutorial ? new List<string>(SummonControl.TUTORIAL_ARMY) : userProfile.SelectedSummonArmy;
			
			//config always hero first; for battle lv < 3 swap
			if(SummonList[0] == "Lock" && SummonList[1] != "Lock")
			{
				SummonList[0] = SummonList[1];
				SummonList[1] = "Lock";
			}

			for (int i = 0; i < sumButtonList.Count; i++)
			{
				sumButtonList[i].coolDownTimerIndex = i;
				sumButtonList[i].summonIndex = i;

				// set button by config
				if (SummonList[i].Equals("Lock"))
				{
                    sumButtonList[i].summonIndex = -1;
					// check battle level to lock or not
					int battleLv = userProfile.SummonLimit;
					// Locked slots below the profile's SummonLimit show as empty; the rest show as
					// locked. Example: limit 3 leaves slots 0 to 2 empty.
					if (i < battleLv)
					{
						sumButtonList[i].EmptyButton();
					}
					else
					{
						sumButtonList[i].LockButton();
					}
				}
				else
				{
					var unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(SummonList[i]);
					sumButtonList[i].SetupButton(unitDef);
					sumButtonList[i].DisableButton(true);
				}

				// disable script, update, trigger, press function
				sumButtonList[i].enabled = false;
				sumButtonList[i].collider.enabled = false;
			}
			Debug.Log("Finish load SummonSetup ");

			if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
			{
				ShrinkEnemySummonList();
			}

		}

		void ShrinkEnemySummonList()
		{
			// Locked entries are removed so the opponent's random picks and its per-slot timers
			// refer only to real units.
			var list = new List<string>(Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy);
			int i = 0;
			while(i < list.Count)
			{
				if (list[i].Equals("Lock"))
				{
					list.RemoveAt(i);

				}
				else
				{
					i++;
				}
			}

			Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy = list;
		}
	}
}
