// The engine's part of the scenes: one line a scene, saying which components its root objects carry. The fields
// that the scene data would fill are filled by the engine stand-in with child objects named after them.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string First = "Title";

	public static void Register()
	{
		Engine.scenes["Title"] = () => { Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue"); Button("Options", Manager.SceneManager.gameObject, "OnClickOption"); };
		Engine.scenes["Loading"] = () => new GameObject("Loading", typeof(Loading));
		Engine.scenes["OP_Hero1"] = Engine.scenes["OP_Hero2"] = Engine.scenes["OP_Hero3"] = Opening;
		Engine.scenes["Option"] = Option;
		Engine.scenes["Ending"] = Ending;
		Engine.scenes["Map"] = () => { new GameObject("Map", typeof(MapPanel)); DungeonIcons(); Button("LobbyButton", Manager.SceneManager.gameObject, "OnClickLobby").AddComponent<LobbyButton>(); };
		Engine.data[typeof(MapPanel)] = c => MapPrefabs((MapPanel)c);
		Engine.data[typeof(DailyRewardPopup)] = c => Set(c, "dailyRewardContentList", Cells(c, typeof(DailyRewardContent), DailyRewardManager.GIFT_DAYS));
		Engine.scenes["SelectionMenu"] = () => { new GameObject("InfoPanel", typeof(InfoPanel)); Button("Back", Manager.SceneManager.gameObject, "OnClickBack"); Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue"); };
		Engine.data[typeof(InfoPanel)] = c => InfoPanelData((InfoPanel)c);
		Engine.scenes["UpgradeMenu"] = () => { new GameObject("UpgradePanel", typeof(UpgradePanel)); new GameObject("CoinInfo", typeof(CoinInfo)); Tabs(typeof(UpgradeHero), typeof(UpgradeCreature), typeof(UpgradeSupport), typeof(UpgradeItem)); };
		Engine.data[typeof(UpgradeHero)] = c => UpgradeTab(c, "upgardeHeroItem", typeof(UpgradeHeroButton), "upgradeSPItem", typeof(UpgradeSPButton));
		Engine.data[typeof(UpgradeCreature)] = c => UpgradeTab(c, "upgradeCreatureItem", typeof(UpgradeCreatureButton));
		Engine.data[typeof(UpgradeSupport)] = c => UpgradeTab(c, "upgradeCreatureItem", typeof(UpgradeCreatureButton), "upgradeSupportItem", typeof(UpgradeSupportButton));
		Engine.data[typeof(UpgradeItem)] = c => UpgradeTab(c, "upgradeItem", typeof(UpgradeItemButton));
		Engine.data[typeof(UpgradePopup)] = c => { Set(c, "infoLabels", Cells(c, typeof(UILabel), 10)); Set(c, "infoTransform", Cells(c, typeof(Transform), 4)); };
		Engine.data[typeof(ShopPopup)] = c => ShopData((ShopPopup)c);
		Engine.data[typeof(TransferPopup)] = c => TransferData((TransferPopup)c, 1, 100, 10, 1100, 50, 6000);
		Resources.prefabs["Prefabs/Creatures/Enemies/Units"] = key => Prefab(new GameObject("Assets"), key, typeof(SkeletonAnimation), typeof(PlayMakerFSM), typeof(Character), "HUD");
		Engine.scenes["Lobby"] = () => { new GameObject("Lobby", typeof(Lobby), typeof(EnergyBar)); new GameObject("inviteFriendButton", typeof(InviteFriendButton)); };
		Engine.data[typeof(FriendList)] = c => Set(c, "friendListItemObject", Prefab(Part(c.gameObject, "Assets"), "friendListItemObject", typeof(FriendListItem)));
		Engine.data[typeof(JoinButton)] = c => Set(c, "button", Part(c.gameObject, "button").AddComponent<UISprite>().gameObject.AddComponent<UIButton>());
		Engine.data[typeof(InviteFriendButton)] = c => Set(c, "lobby", Object.FindObjectOfType<Lobby>());
		Engine.scenes["PlayGame"] = Battle;
		Engine.data[typeof(InGameObjectCollector)] = c => BattleGroups((InGameObjectCollector)c);
		Engine.data[typeof(MPButton)] = c => Set(c, "readyGlow", Tween(Part(c.gameObject, "readyGlow").AddComponent<UISprite>()));
		Engine.data[typeof(DramaDirector)] = DirectorPrefabs;
		Engine.data[typeof(ResultPopup)] = ResultData;
		Resources.prefabs["Prefabs/Ammo"] = AmmoPrefab;
		Resources.prefabs["Prefabs/Effects"] = EffectPrefab;
		Engine.data[typeof(SummoningSpell)] = MarkerTracker;
		Engine.data[typeof(ItemPanel)] = ItemPanelData;
		Engine.data[typeof(DialogPopup)] = DialogData;
		Layers();
	}

	/// <summary>A button as NGUI's UIButtonMessage makes one: a tap sends the function to the target.</summary>
	private static GameObject Button(string name, GameObject target, string function)
	{
		GameObject go = new GameObject(name);
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	/// <summary>An opening: the caption timer calls NextScript, the skip button sends its taps, and the scene's animation
	/// sends its events at the captions' times (7+5+9+10+11+6+9 s): skip allowed once the first caption has been up,
	/// refused when the last one ends, and the end once the closing caption has faded through.</summary>
	private static void Opening()
	{
		GameObject go = Asleep("Opening");
		OpeningEventListener opening = go.AddComponent<OpeningEventListener>();
		Part(go, "skipButton").AddComponent<UIButtonEventDispatcher>();
		Part(go, "skipImage").GetComponent<UISprite>().enabled = false;
		TweenRotation timer = Part(go, "tweenTime").GetComponent<TweenRotation>();
		timer.eventReceiver = go;
		timer.callWhenFinished = "NextScript";
		go.SetActive(true);
		opening.Invoke("AnimationStart", 0f);
		opening.Invoke("EnableSkip", 7f);
		opening.Invoke("DisableSkip", 57f);
		opening.Invoke("AnimationEnd", 58f);
	}

	/// <summary>The options: captioned buttons and sliders, five level marks a slider, the step
	/// buttons, and a button a GameLanguage for the code to label or hide.</summary>
	private static void Option()
	{
		GameObject go = Asleep("Option");
		OptionPanel panel = go.AddComponent<OptionPanel>();
		LanguageButtonControl languages = go.AddComponent<LanguageButtonControl>();
		Label(go, "title", "txt_Option");
		Label(go, "backButton", "txt_Back").AddComponent<UIButtonEventDispatcher>();
		Label(go, "tutorialButton", "txt_Tutorial").AddComponent<UIButtonEventDispatcher>();
		Label(go, "csButton", "txt_CustomerSupport").AddComponent<UIButtonEventDispatcher>();
		Label(go, "resetButton", "txt_ResetTitle").AddComponent<UIButtonEventDispatcher>();
		Slider(go, "sfxSlider", "txt_Sound", "OnSFXSliderChange");
		Slider(go, "bgmSlider", "txt_Music", "OnBGMSliderChange");
		Set(panel, "sfxLevel", Marks(go, "sfxLevel"));
		Set(panel, "bgmLevel", Marks(go, "bgmLevel"));
		foreach (string step in new[] { "SFXdecrease", "SFXincrease", "BGMdecrease", "BGMincrease" })
			Button(step, go, step).transform.parent = go.transform;
		string[] names = System.Enum.GetNames(typeof(GameLanguage));
		UIButtonEventDispatcher[] buttons = new UIButtonEventDispatcher[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = Part(go, names[i]).AddComponent<UIButtonEventDispatcher>();
			buttons[i].gameObject.AddComponent<UILabel>();
			buttons[i].transform.localPosition = new Vector3(0f, -40f * i, 0f);
		}
		Set(languages, "langButtonDispatchers", buttons);
		go.SetActive(true);
	}

	/// <summary>The ending: each hero's art, hidden until the FSM shows the chosen one, the message and Continue.</summary>
	private static void Ending()
	{
		GameObject go = new GameObject("Ending");
		foreach (string hero in new[] { "Hero1", "Hero2", "Hero3" })
			Part(go, hero).AddComponent<Renderer>().enabled = false;
		Part(go, "message").AddComponent<UILabel>();
		Part(go, "continueButton").AddComponent<UIButtonEventDispatcher>();
		go.AddComponent<PlayMakerFSM>().Load("Ending");
	}

	/// <summary>A root object that wakes only when activated, once its scene data is set, as a loaded scene's objects do.</summary>
	private static GameObject Asleep(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>The child of that name: the one the scene data filled in, or a new one.</summary>
	private static GameObject Part(GameObject parent, string name)
	{
		Transform t = parent.transform.Find(name);
		if (t != null) return t.gameObject;
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A label written in the current language, as NGUI's localize component writes it.</summary>
	private static GameObject Label(GameObject parent, string name, string key)
	{
		GameObject go = Part(parent, name);
		go.AddComponent<UILabel>().text = Localization.instance.Get(key);
		return go;
	}

	/// <summary>A captioned slider that runs freely (one step); the step buttons move it by fifths.</summary>
	private static void Slider(GameObject panel, string name, string key, string function)
	{
		UISlider slider = Label(panel, name, key).GetComponent<UISlider>();
		slider.eventReceiver = panel;
		slider.functionName = function;
		slider.numberOfSteps = 1;
	}

	private static UISprite[] Marks(GameObject parent, string name)
	{
		UISprite[] marks = new UISprite[5];
		for (int i = 0; i < marks.Length; i++) marks[i] = Part(parent, name + i).AddComponent<UISprite>();
		return marks;
	}

	/// <summary>Sets a serialized field of the component's class or of a class it derives from, as the scene data would.</summary>
	private static void Set(Component component, string field, object value)
	{
		for (System.Type type = component.GetType(); ; type = type.BaseType)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null)
			{
				info.SetValue(component, value);
				return;
			}
		}
	}

	/// <summary>A prefab: an object with its components (and named children) under a holder kept inactive, out of the
	/// scene, as an asset is.</summary>
	private static GameObject Prefab(GameObject holder, string name, params object[] parts)
	{
		holder.SetActive(false);
		GameObject prefab = Part(holder, name);
		foreach (object part in parts)
		{
			if (part is string child) Part(prefab, child);
			else prefab.AddComponent((System.Type)part);
		}
		return prefab;
	}

	/// <summary>Children of the owner, each carrying the component, as the cells of a list.</summary>
	private static System.Array Cells(Component owner, System.Type type, int count)
	{
		System.Array cells = System.Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			GameObject cell = Part(owner.gameObject, type.Name + (i + 1));
			cells.SetValue(type == typeof(Transform) ? cell.transform : cell.AddComponent(type), i);
		}
		return cells;
	}

	private static void MapPrefabs(MapPanel map)
	{
		map.pointPrefabs = Prefab(Part(map.gameObject, "Assets"), "pointPrefabs", typeof(UISprite), typeof(UIEnhancedImageButton), typeof(BoxCollider));
		map.linePrefabs = Prefab(Part(map.gameObject, "Assets"), "linePrefabs", typeof(UISprite));
	}

	/// <summary>The dungeon icons beside the map, set up as the dungeon choice would set them: each one selected, so a
	/// locked one takes a tap.</summary>
	private static void DungeonIcons()
	{
		for (int id = 1; id <= Manager.DungeonConfig.GetTotalDungeons(); id++)
		{
			DungeonIcon icon = new GameObject("Dungeon" + id, typeof(UIImageButton), typeof(BoxCollider)).AddComponent<DungeonIcon>();
			icon.setupIcon(Manager.DungeonConfig.getDungeonSetting(id), id - 1);
			icon.ChangeIcon(true, false);
		}
	}

	/// <summary>The info panel starts hidden to the right and slides on its own object; its enemy slots are named as
	/// the levels' DisplayEnemy entries.</summary>
	private static void InfoPanelData(InfoPanel panel)
	{
		TweenPosition tween = panel.gameObject.AddComponent<TweenPosition>();
		tween.enabled = false;
		Set(panel, "panelTween", tween);
		panel.transform.localPosition = new Vector3(400f, 0f, 0f);
		Set(panel, "hideInfoPos", panel.transform.localPosition);
		GameObject slots = Part(panel.gameObject, "enemyPosTrans");
		Set(panel, "enemyPosTrans", slots.transform);
		Part(slots, "1");
		Part(slots, "2");
	}

	/// <summary>The battle: the camera on the map, the battle clock, the controls (the summon bar, a button a slot of the
	/// summon list; the skill bar; the move buttons; the MP bar; pause; the progress bar) and GameCore with the battle's
	/// managers and state machine. The units are not scene data: UnitManager builds them.</summary>
	private static void Battle()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 360f;
		camera.AddComponent<CameraMove>();
		new GameObject("Timer", typeof(GameTimer));
		GameObject summon = new GameObject("SummonControl");
		for (int i = 1; i <= 7; i++)
		{
			GameObject button = Part(summon, "Summon" + i);
			button.AddComponent<UIFilledButton>();
			button.AddComponent<BoxCollider>();
			button.AddComponent<SummonButton>();
		}
		GameObject skills = new GameObject("SkillControl");
		for (int i = 1; i <= 2; i++)
		{
			Part(skills, "Skill" + i).AddComponent<BoxCollider>().gameObject.AddComponent<SkillButton>().buttonIndex = i;
		}
		GameObject items = Asleep("ItemSlots");
		for (int i = 1; i <= 3; i++)
		{
			Part(items, "Item" + i).AddComponent<UIFilledButton>().gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<SlotItemButton>().buttonIndex = i;
		}
		items.SetActive(true);
		Button("ItemButton", new GameObject("ItemPanel", typeof(ItemPanel)), "OnReleaseItemButton");
		GameObject marker = new GameObject("Marker", typeof(Rigidbody), typeof(Marker));
		marker.AddComponent<BoxCollider>().size = new Vector3(20f, 720f, 100f);
		marker.transform.position = new Vector3(2200f, 0f, 0f);
		GameObject move = new GameObject("MovementControl");
		Part(move, "Left").AddComponent<HeroControlButton>().moveDirection = Character.Direction.Left;
		Part(move, "Right").AddComponent<HeroControlButton>().moveDirection = Character.Direction.Right;
		new GameObject("MPButton", typeof(MPButton));
		new GameObject("Pause", typeof(PauseButton));
		new GameObject("ProgressBar", typeof(ProgressBar));
		new GameObject("GameCore", typeof(EnvManager), typeof(UnitManager), typeof(DropItemsManager), typeof(ItemManager), typeof(MPGenerator), typeof(WaveResolver),
			typeof(LevelManager), typeof(InGameObjectCollector), typeof(PlayMakerFSM)).GetComponent<PlayMakerFSM>().Load("GameCore");
	}

	private static void BattleGroups(InGameObjectCollector groups)
	{
		groups.summonGroup = GameObject.Find("SummonControl");
		groups.skillGroup = GameObject.Find("SkillControl");
		groups.slotItemGroup = GameObject.Find("ItemSlots");
		groups.moveControlGroup = GameObject.Find("MovementControl");
		groups.mpButtonObject = GameObject.Find("MPButton");
	}

	/// <summary>A sprite's tween, waiting to be played.</summary>
	private static UISprite Tween(UISprite sprite)
	{
		sprite.gameObject.AddComponent<TweenAlpha>().enabled = false;
		return sprite;
	}

	/// <summary>The drama director's prefabs: a story actor's state machine, which reports to the director through its
	/// event transporter, and the trigger of the story's move check.</summary>
	private static void DirectorPrefabs(Component director)
	{
		GameObject assets = Part(director.gameObject, "Assets");
		GameObject actor = Prefab(assets, "actorFSMPrefab", typeof(FSMEnentTransporter), typeof(PlayMakerFSM));
		actor.GetComponent<PlayMakerFSM>().Load("Actor");
		Set(director, "actorFSMPrefab", actor);
		GameObject trigger = Prefab(assets, "dummyColliderPrefab", typeof(BoxCollider), typeof(PhysicsEventDispatcher));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		Set(director, "dummyColliderPrefab", trigger);
	}

	/// <summary>The result popup: its coin label, its background sprite, its OK button and its confirm button able to take
	/// taps, and the prefab of a picked item's icon.</summary>
	private static void ResultData(Component popup)
	{
		Set(popup, "coinLabels", Cells(popup, typeof(UILabel), 1));
		Set(popup, "bgGroup", Cells(popup, typeof(tk2dSprite), 1));
		Set(popup, "bgData", Cells(popup, typeof(tk2dSpriteCollectionData), 1));
		GameObject ok = Part(popup.gameObject, "okButton");
		ok.AddComponent<UIButtonEventDispatcher>();
		ok.AddComponent<BoxCollider>();
		Set(popup, "okButton", ok);
		Set(popup, "confirmBtnGO", Part(popup.gameObject, "confirmBtnGO"));
		Part(popup.gameObject, "confirmBtnGO").AddComponent<BoxCollider>();
		Set(popup, "iconPrefab", Prefab(Part(popup.gameObject, "Assets"), "iconPrefab", typeof(ResultItem)).GetComponent<ResultItem>());
	}

	/// <summary>The upgrade menu's tabs: a host with the pages below it, each on its tab button.</summary>
	private static void Tabs(params System.Type[] pages)
	{
		GameObject host = new GameObject("Tabs", typeof(UITabHost));
		foreach (System.Type page in pages)
		{
			Part(host, page.Name).AddComponent(page);
		}
	}

	/// <summary>An upgrade tab's data: its host, and its row prefabs by field, each with its button on a child "button"
	/// whose icon takes a tap for the info popup.</summary>
	private static void UpgradeTab(Component page, params object[] rows)
	{
		Set(page, "tabHost", NGUITools.FindInParents<UITabHost>(page.gameObject));
		for (int i = 0; i < rows.Length; i += 2)
		{
			GameObject row = Prefab(Part(page.gameObject, "Assets"), (string)rows[i], "button");
			GameObject button = Part(row, "button");
			button.AddComponent((System.Type)rows[i + 1]);
			UIButtonMessage icon = Part(button, "upgradeIcon").AddComponent<UIButtonMessage>();
			icon.target = button;
			icon.functionName = "OnClickIcon";
			Set(page, (string)rows[i], row);
		}
	}

	/// <summary>The shop's package holder, laid out as a table, its free-gems button and its package prefab.</summary>
	private static void ShopData(ShopPopup shop)
	{
		Set(shop, "package", Part(shop.gameObject, "package").AddComponent<UITable>().transform);
		Set(shop, "freeCoinsBtnGO", Part(shop.gameObject, "freeCoinsBtnGO"));
		Part(shop.gameObject, "freeCoinsBtnGO").AddComponent<BoxCollider>();
		Set(shop, "shopPackage", Prefab(Part(shop.gameObject, "Assets"), "shopPackage", typeof(ShopPackage)).GetComponent<ShopPackage>());
	}

	/// <summary>The transfer popup's packages as its prefab lays them out under "package" (gems and coins of each), and
	/// its coin tween telling the popup when the effect has moved, so the fade follows.</summary>
	private static void TransferData(TransferPopup popup, params int[] gemsAndCoins)
	{
		Set(popup, "transferPackage", Prefab(Part(popup.gameObject, "Assets"), "transferPackage", typeof(TransferPackage)).GetComponent<TransferPackage>());
		GameObject package = Part(popup.gameObject, "package");
		Set(popup, "package", package.transform);
		for (int i = 0; i < gemsAndCoins.Length; i += 2)
		{
			TransferPackage transfer = Part(package, "transfer" + gemsAndCoins[i]).AddComponent<TransferPackage>();
			transfer.gemNum = gemsAndCoins[i];
			transfer.coinNum = gemsAndCoins[i + 1];
		}
		TweenPosition tween = Part(popup.gameObject, "tweenTransferCoinPos").AddComponent<TweenPosition>();
		tween.eventReceiver = popup.gameObject;
		tween.callWhenFinished = "EndCoinPosTransfer";
		Set(popup, "tweenTransferCoinPos", tween);
	}

	/// <summary>The project's layer collision matrix: a side's sight, the layer its ammo and its trackers are on, does not
	/// meet that side's own bodies and portals, nor any sight.</summary>
	private static void Layers()
	{
		Physics.IgnoreLayerCollision((int)CustomLayer.AllySight, (int)CustomLayer.AllySight);
		Physics.IgnoreLayerCollision((int)CustomLayer.AllySight, (int)CustomLayer.EnemySight);
		Physics.IgnoreLayerCollision((int)CustomLayer.EnemySight, (int)CustomLayer.EnemySight);
		foreach (CustomLayer body in new[] { CustomLayer.AllyBody, CustomLayer.AllyPortal, CustomLayer.AllyAirBody })
		{
			Physics.IgnoreLayerCollision((int)CustomLayer.AllySight, (int)body);
		}
		foreach (CustomLayer body in new[] { CustomLayer.EnemyBody, CustomLayer.EnemyPortal, CustomLayer.EnemyAirBody })
		{
			Physics.IgnoreLayerCollision((int)CustomLayer.EnemySight, (int)body);
		}
	}

	/// <summary>A summoner's marker tracker: a trigger on its side's sight.</summary>
	private static void MarkerTracker(Component spell)
	{
		GameObject tracker = Trigger(Part(spell.gameObject, "markerTracker"));
		tracker.layer = (int)(spell.GetComponent<Unit>().UnitOwner == UnitOwner.Player ? CustomLayer.AllySight : CustomLayer.EnemySight);
		Set(spell, "markerTracker", tracker.AddComponent<PhysicsEventDispatcher>());
	}

	/// <summary>The object with a trigger box, its size the object's.</summary>
	private static GameObject Trigger(GameObject go)
	{
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	/// <summary>An ammo prefab by its kind, on a trigger box as high as the field: a tide sweeps the map's length at 1500 a
	/// second (two sprites for twin tides), a wave steps 200 at each MoveWave of its clip until the map's end, a bullet
	/// flies at 1000 a second and explodes, a summoning bullet spreads its minions up to 100 around it.</summary>
	private static GameObject AmmoPrefab(string kind)
	{
		GameObject prefab = Prefab(new GameObject("Assets"), kind);
		BoxCollider box = Trigger(prefab).GetComponent<BoxCollider>();
		box.size = new Vector3(200f, 720f, 100f);
		Ammo ammo = (Ammo)prefab.AddComponent(typeof(Ammo).Assembly.GetType(kind));
		Set(ammo, "distance", new Vector2(2560f, 0f));
		if (ammo is Tide)
		{
			Set(ammo, "speed", 1500f);
			if (ammo is TwinsTide) Set(ammo, "spriteList", Cells(ammo, typeof(tk2dSprite), 2));
			else prefab.AddComponent<SkeletonComponent>();
		}
		else if (ammo is Wave)
		{
			Set(ammo, "moveOffsetX", 200f);
			tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
			clip.frames = new tk2dSpriteAnimationFrame[6];
			for (int i = 0; i < clip.frames.Length; i++) clip.frames[i] = new tk2dSpriteAnimationFrame();
			clip.frames[2].eventInfo = "MoveWave";
			clip.frames[4].eventInfo = "NextWave";
			prefab.transform.Find("orgSprite").GetComponent<tk2dAnimatedSprite>().clip = clip;
		}
		else if (ammo is TargetedBullet)
		{
			box.size = new Vector3(40f, 150f, 100f);
			((TargetedBullet)ammo).speed = 1000f;
			Set(ammo, "explosion", Resources.Load("Prefabs/Effects/Explosion"));
		}
		else
		{
			Set(ammo, "range", 100f);
			Set(ammo, "summonEffect", Resources.Load("Prefabs/Effects/Summon"));
		}
		return prefab;
	}

	/// <summary>An effect prefab by its name: one that plays its animation of that name once and goes, or the invincible
	/// buff's, which its state machine shows while the buff lasts.</summary>
	private static GameObject EffectPrefab(string name)
	{
		if (name == "Invincible")
		{
			GameObject buffEffect = Prefab(new GameObject("Assets"), name, typeof(BuffEffect));
			buffEffect.transform.Find("fsm").GetComponent<PlayMakerFSM>().Load("BuffEffect");
			return buffEffect;
		}
		GameObject prefab = Prefab(new GameObject("Assets"), name, typeof(Effect));
		SkeletonAnimation animation = prefab.transform.Find("skeletonAnimation").GetComponent<SkeletonAnimation>();
		animation.animationName = name;
		animation.useAnimationName = true;
		return prefab;
	}

	/// <summary>The item panel's slides, waiting to be played, out and, swapped when the panel's has ended, back: the
	/// panel's and its button's.</summary>
	private static void ItemPanelData(Component panel)
	{
		TweenPosition panelSlide = Slide(panel, "panelTweenPosition");
		panelSlide.eventReceiver = panel.gameObject;
		panelSlide.callWhenFinished = "FinishTweenItemPanel";
		Set(panel, "panelTweenPosition", panelSlide);
		Set(panel, "buttonTweenPosition", Slide(panel, "buttonTweenPosition"));
	}

	private static TweenPosition Slide(Component panel, string name)
	{
		TweenPosition slide = Part(panel.gameObject, name).AddComponent<TweenPosition>();
		slide.enabled = false;
		slide.duration = 0.3f;
		slide.to = new Vector3(-300f, 0f, 0f);
		return slide;
	}

	/// <summary>The dialog popup: its text on the message's object, where its typewriter types.</summary>
	private static void DialogData(Component popup)
	{
		GameObject message = Part(popup.gameObject, "message");
		Set(popup, "message", message.AddComponent<UILabel>());
		Set(popup, "sysMsg", message.AddComponent<UISysFontLabel>());
	}
}
