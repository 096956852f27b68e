/*
 * Drives combat in the PlayGame scene and checks it through hit points, state machine state names,
 * positions and labels. Battle sets up a fresh profile and loads the battle, Spawn places units of
 * either side on the x axis, and Play.Wait advances game time so attacks, cooldowns and animations
 * run before each assertion. Each test calls Battle or Play.NewGame first, since Spawn and Units
 * look objects up in the loaded scene. Many expected values rest on E01 starting at 120 hit points
 * and G01 at 150, each with a defence of 1.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using Xunit;

public class FightTests
{
	/// <summary>A new player starts the battle of the stage of the first dungeon with the hero, the skill and the potions.</summary>
	private static void Battle(string hero = "Hero1", string skill = "H1SP01", int potions = 0, int stage = 2)
	{
		// Every profile field is written before the scene load, so the battle reads these values
		// when it starts; the chosen skill goes into slot 0 at level 1.
		Play.NewGame();
		Manager.UserProfileManager.SetSelectedHero(hero);
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.CurrentDungeon = 1;
		profile.CurrentStage = stage;
		Manager.UserProfileManager.isPassedTutorial = true;
		profile.SelectedSP[0] = skill;
		profile.SPLevel[skill] = Manager.SpConfig.GetSpecificLevel(skill, 1);
		profile.InGameItemQty["Potion"] = potions;
		// Reach waits out the loading screen, so the scene and its GameCore object exist when
		// Battle returns.
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Play.Reach("PlayGame");
	}

	private static UnitManager Units
	{
		// Looked up again on each use, so it always refers to the UnitManager of the scene that is
		// loaded now.
		get { return Play.Find<UnitManager>("GameCore"); }
	}

	private static Character Spawn(string key, float x, UnitOwner owner)
	{
		// The unit is built from its config definition at (x, 0, 0), and the returned Character
		// sits on a child of the spawned object.
		return Units.UnitSpawn(Manager.ArmyUnitConfig.GetDefinitionByInternalKey(key), new Vector3(x, 0f, 0f), owner).GetComponentInChildren<Character>();
	}

	[Fact]
	public void UnitsStrikeInMeleeAndAtRangeHealCoolDownAndHitThePortal()
	{
		Battle();
		// G01 stands 80 to the left of E01 for melee, with G02 and G03 further back; the second
		// E01 spawns far to the left, where it is expected to strike the home portal.
		Character g01 = Spawn("G01", 1000f, UnitOwner.Player);
		Spawn("G02", 800f, UnitOwner.Player);
		Spawn("G03", 750f, UnitOwner.Player);
		Character e01 = Spawn("E01", 1080f, UnitOwner.Enemy);
		Spawn("E01", 180f, UnitOwner.Enemy);
		// G01 is lowered to 100 so that a heal shows up in its hit points.
		g01.Hp = 100f;
		Play.Wait(0.4f);
		// After 0.4 s E01 has taken two hits, of 11 and 14, and G01 has lost 9 and gained 10,
		// ending at 101.
		Assert.Equal(120f - 11f - 14f, e01.Hp);
		Assert.Equal(100f - 9f + 10f, g01.Hp);
		Assert.Equal(995f, Units.HomePortal.Hp);
		// After another 0.8 s E01 is in Wait at 95, which is 120 less the same 25, so no unit has
		// struck it again; 0.6 s later it is at 70, another 25 lower, once the cooldowns have run.
		Play.Wait(0.8f);
		Assert.Equal("Wait", e01.Fsm.ActiveStateName);
		Assert.Equal(95f, e01.Hp);
		Play.Wait(0.6f);
		Assert.Equal(70f, e01.Hp);
	}

	[Fact]
	public void AHitLowersHPKnocksBackWithinTheMapAndAUnitDiesOnceAndGoes()
	{
		Battle();
		Character e01 = Spawn("E01", 1500f, UnitOwner.Enemy);
		int deaths = 0;
		e01.unitDeadEvent += sender => deaths++;
		// A second argument of 1 doubles the hit and the third pushes the unit back: 50 less the
		// defence of 1 leaves 71, and the push of 200 moves E01 from 1500 to 1700.
		e01.DealDamage(50f, 0f, 200f);
		Play.Wait(0.1f);
		Assert.Equal(71f, e01.Hp);
		Assert.Equal("Knockdown", e01.Fsm.ActiveStateName);
		Assert.Equal(1700f, e01.transform.position.x, 0);
		// A push of 1000 from 1700 would reach 2700, but the unit stops at 2260.
		e01.DealDamage(10f, 0f, 1000f);
		Play.Wait(0.1f);
		Assert.Equal(2560f - 300f, e01.transform.position.x, 0);
		// The parent's name is read now because the object is gone after death, when
		// GameObject.Find must return null.
		string name = e01.transform.parent.name;
		// Two deadly hits in a row must raise unitDeadEvent only once.
		e01.DealDamage(100f, 0f, 0f);
		e01.DealDamage(100f, 0f, 0f);
		Assert.Equal(1, deaths);
		Play.Wait(0.1f);
		Assert.Null(GameObject.Find(name));
		Assert.Equal("80%", Play.Find<UISysFontLabel>("ProgressBar/progressLabel").Text);
	}

	[Fact]
	public void ASkillFiresOnlyWhenCooledDownWithTheHerosAnimationAndItsTideHits()
	{
		Battle();
		Character e01 = Spawn("E01", 2300f, UnitOwner.Enemy);
		Hero hero = Units.SummonedHero;
		// Tapped right after the battle starts, the skill is still cooling down and the hero stays
		// Idle; after 10 s the tap starts Special Attack with the SP01 animation, which is over
		// within 2 s.
		Play.Tap("Skill1");
		Assert.Equal("Idle", hero.Fsm.ActiveStateName);
		Play.Wait(10f);
		Play.Tap("Skill1");
		Assert.Equal("Special Attack", hero.Fsm.ActiveStateName);
		Assert.Equal("SP01", hero.CharAnimation.animationName);
		Play.Wait(2f);
		Assert.Equal("Idle", hero.Fsm.ActiveStateName);
		// The tide's 100 less the enemy's defence of 1, doubled when critical.
		Assert.Contains(120f - e01.Hp, new[] { 99f, 198f });
		// The cooldown starts again after use, so an immediate third tap is refused.
		Play.Tap("Skill1");
		Assert.Equal("Idle", hero.Fsm.ActiveStateName);
	}

	[Fact]
	public void EachSkillsAmmoHitsTheOtherSideOnlyOrSummonsForFree()
	{
		// Each pair is a hero and one of its skills; Battle runs anew for every pair, so each case
		// starts on a fresh save.
		string[][] skills = { new[] { "Hero1", "H1SP01" }, new[] { "Hero1", "H1SP02" }, new[] { "Hero2", "H2SP01" }, new[] { "Hero2", "H2SP02" }, new[] { "Hero3", "H3SP01" } };
		foreach (string[] skill in skills)
		{
			Battle(skill[0], skill[1]);
			// G01 must keep its full 150, so the skill never hurts the player's own side.
			Character ally = Spawn("G01", 700f, UnitOwner.Player);
			Character enemy = Spawn("E01", 1800f, UnitOwner.Enemy);
			float mp = MPGenerator.PlayerMP;
			// Clearing slot 0's cooldown timer lets the tap fire at once instead of after the
			// usual wait.
			Play.Find<SkillButton>("Skill1").heroControl.SpCoolDownTimer[0] = 0f;
			Play.Wait(0.1f);
			Play.Tap("Skill1");
			Play.Wait(2.5f);
			Assert.Equal(150f, ally.Hp);
			// H1SP02 summons instead of striking: afterwards five player units are on the field
			// and the player's MP has not gone down.
			if (skill[1] == "H1SP02")
			{
				Assert.Equal(5, Unit.OnField.FindAll(unit => unit.UnitOwner == UnitOwner.Player).Count);
				Assert.True(MPGenerator.PlayerMP >= mp);
			}
			else
			{
				Assert.True(enemy.Hp < 120f, skill[1]);
			}
		}
	}

	[Fact]
	public void TheInvincibleBuffBlocksDamageUntilItEnds()
	{
		Battle();
		Character g01 = Spawn("G01", 700f, UnitOwner.Player);
		// While the INVINCIBLE_ARMOR buff lasts, its 1 s, even a critical 1000 leaves G01 at 150.
		BuffManager.AddBuff(new BuffData("InvincibleBuff", InvincibleBuff.INVINCIBLE_ARMOR, 1f), g01);
		g01.DealDamage(1000f, 1f, 0f);
		Assert.Equal(150f, g01.Hp);
		PlayMakerFSM effect = g01.GetComponentInChildren<BuffEffect>().GetComponentInChildren<PlayMakerFSM>();
		// After 1.1 s the buff has ended: defence is back to 1, the buff effect's state machine is
		// in Finished, and 50 damage costs 49.
		Play.Wait(1.1f);
		Assert.Equal(1f, g01.Defense);
		Assert.Equal("Finished", effect.ActiveStateName);
		g01.DealDamage(50f, 0f, 0f);
		Assert.Equal(101f, g01.Hp);
	}

	[Fact]
	public void ASummonerCallsItsMinionAtItsMarker()
	{
		Battle();
		// E03 first enters Seek Marker and within about 1 s Summon; the minion appears as
		// Enemy_E01_02 and belongs to the enemy.
		Character e03 = Spawn("E03", 2260f, UnitOwner.Enemy);
		Play.Wait(0.2f);
		Assert.Equal("Seek Marker", e03.Fsm.ActiveStateName);
		Play.Wait(0.8f);
		Assert.Equal("Summon", e03.Fsm.ActiveStateName);
		Character minion = GameObject.Find("Enemy_E01_02").GetComponentInChildren<Character>();
		Assert.Equal(UnitOwner.Enemy, minion.UnitOwner);
		// Setting the minion's hit points to 0 kills it, and the progress label must already show
		// the change.
		minion.Hp = 0f;
		Assert.Equal("83%", Play.Find<UISysFontLabel>("ProgressBar/progressLabel").Text);
	}

	[Fact]
	public void AFallenEnemyMayDropCoinsOrAnItemForTheHeroToPickUp()
	{
		Battle();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Character e01 = Spawn("E01", 450f, UnitOwner.Enemy);
		// Seeding Unity's random generator just before each death fixes the drop: seed 1 gives
		// coins and seed 13 a potion.
		Random.seed = 1;
		e01.Hp = 0f;
		Assert.NotNull(GameObject.Find("Coins"));
		Character e02 = Spawn("E01", 500f, UnitOwner.Enemy);
		Random.seed = 13;
		e02.Hp = 0f;
		Assert.NotNull(GameObject.Find("Potion"));
		// Holding Right for 1.5 s walks the hero over both drops; picking them up removes them,
		// adds 10 coins to both the collected count and the profile, and lists the potion.
		Player.Hold("Right", 1.5f);
		Assert.Null(GameObject.Find("Coins"));
		Assert.Null(GameObject.Find("Potion"));
		DropItemsManager drops = Play.Find<DropItemsManager>("GameCore");
		Assert.Equal(10, drops.CollectedCoins);
		Assert.Equal(10, profile.Coins);
		Assert.Equal(new[] { "Potion" }, drops.PickedList);
	}

	[Fact]
	public void AnItemFromTheSlotsIsUsedAndCoolsTheSlotsDownAndAnEmptySlotIsRefused()
	{
		// With two potions, each use of Item1 heals 200 and puts every item slot into cooldown,
		// shown by Item2 filling.
		Battle(potions: 2);
		Hero hero = Units.SummonedHero;
		hero.Hp = 100f;
		Play.Tap("Item1");
		Assert.Equal(300f, hero.Hp);
		Assert.Equal("1", Play.Find<UIFilledButton>("Item1").Label.text);
		Assert.True(Play.Find<UIFilledButton>("Item2").filling);
		// A tap during the cooldown is refused, so one potion is still left.
		Play.Tap("Item1");
		Assert.Equal(1, Manager.UserProfileManager.GetSelectedProfile().InGameItemQty["Potion"]);
		Play.Wait(5f);
		// After 5 s the second potion heals from 300 to 500; the slot is then empty, so the next
		// tap leaves 100 unchanged.
		Play.Tap("Item1");
		Assert.Equal(500f, hero.Hp);
		Play.Wait(5f);
		hero.Hp = 100f;
		Play.Tap("Item1");
		Assert.Equal(100f, hero.Hp);
		Assert.Null(GameObject.Find("Item3"));
		// ItemButton toggles the item panel, out to x -300 and back to 0, each tween done within
		// 0.5 s.
		Play.Tap("ItemButton");
		Play.Wait(0.5f);
		Assert.Equal(new Vector3(-300f, 0f, 0f), Play.Find<Transform>("panelTweenPosition").localPosition);
		Play.Tap("ItemButton");
		Play.Wait(0.5f);
		Assert.Equal(Vector3.zero, Play.Find<Transform>("panelTweenPosition").localPosition);
	}

	[Fact]
	public void AStoryShotWalksItsActorTalksThroughTheDialogSetsItUpAndWaitsForAHitThenTheWavesGoOn()
	{
		// Stage 3 opens with a story shot: the actor E_TALK walks in and the dialog then types out
		// its line.
		Battle(stage: 3);
		Play.Wait(1f);
		Character actor = Play.Find<Character>("E_TALK/Body");
		Play.Wait(1f);
		UISysFontLabel text = Play.Find<UISysFontLabel>("DialogPopup/message");
		Assert.StartsWith("Halt!", text.Text);
		// After 2 s the line is still being typed; the first confirm completes it and the second
		// moves on to the next line.
		Assert.NotEqual("Halt! This road is ours.\nTurn back.", text.Text);
		Play.Tap("DialogPopup/confirmBtnGO");
		Assert.Equal("Halt! This road is ours.\nTurn back.", text.Text);
		Play.Tap("DialogPopup/confirmBtnGO");
		Play.Wait(1f);
		Assert.Equal("Then come and take it!", text.Text);
		Play.Tap("DialogPopup/confirmBtnGO");
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("DialogPopup"));
		// Closing the dialog gives the actor a defence of 5; the waves hold back until it is hit,
		// and 4 s after the hit Wave02_01_E01 is present.
		Assert.Equal(5f, actor.Defense);
		Play.Wait(4f);
		Assert.Null(GameObject.Find("Wave02_01_E01"));
		actor.DealDamage(20f, 0f, 0f);
		Play.Wait(4f);
		Assert.NotNull(GameObject.Find("Wave02_01_E01"));
		int cuts = 0;
		// Shot 6 ends with a cut when the actor dies, which calls the handler once.
		Manager.DramaDirector.StartShot(6, delegate { cuts++; });
		Play.Wait(0.5f);
		actor.Hp = 0f;
		Assert.Equal(1, cuts);
	}

	[Fact]
	public void AStoryActorWithNoStartPointWalksFromWhereItStandsAtTheShotsSpeedOnACommaDecimalDevice()
	{
		Battle();
		// The first action of shot 3 loses its start point and gets a speed written with a dot,
		// and is then read under a culture whose decimal separator is a comma; parsing 7.5 with
		// that culture would give 75.
		Definition walk = Manager.StoryboardConfig.GetShotActionList(3)[0];
		walk.AttributeMap.Remove("startPoint");
		walk.AttributeMap["speed"] = "7.5";
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Character archer;
		try
		{
			Manager.DramaDirector.StartShot(3, delegate { });
			// G02 is spawned while the comma culture is set, and its ranged interval must still
			// come out as 1.5.
			archer = Spawn("G02", 100f, UnitOwner.Player);
		}
		finally
		{
			// The culture and both attributes are put back even if the shot throws, with start
			// point 1800 and speed 5.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			walk.AttributeMap["startPoint"] = "1800";
			walk.AttributeMap["speed"] = "5";
		}
		Assert.Equal(1.5f, archer.GetComponent<RangedAttack>().Interval);
		Play.Wait(1f);
		Assert.Null(GameObject.Find("DialogPopup"));
		// The actor starts from where it stands: between 2200 and 2300 after 1 s, and between 1500
		// and 1600 after 4 s, when the dialog opens.
		Assert.InRange(Play.Find<Transform>("E_TALK").position.x, 2200f, 2300f);
		Play.Wait(3f);
		Assert.InRange(Play.Find<Transform>("E_TALK").position.x, 1500f, 1600f);
		Assert.NotNull(GameObject.Find("DialogPopup"));
	}

	[Fact]
	public void ATutorialStepWaitsForTheSkillOrTheItemItAsksFor()
	{
		Battle(potions: 1);
		int cuts = 0;
		GameDelegate.VoidDelegate cut = delegate { cuts++; };
		// Shot 4 asks for the skill: using the item does not end it, while the skill tap does and
		// calls the handler once.
		Manager.DramaDirector.StartShot(4, cut);
		Play.Wait(0.5f);
		Play.Tap("Item1");
		Assert.Equal(0, cuts);
		Play.Find<SkillButton>("Skill1").heroControl.SpCoolDownTimer[0] = 0f;
		Play.Wait(0.1f);
		Play.Tap("Skill1");
		Assert.Equal(1, cuts);
		Play.Wait(5f);
		// The handler is removed before shot 5 registers it again, so the count reaches 2 only
		// through this shot's own cut.
		Manager.DramaDirector.RemoveOnCutHandler(cut);
		Manager.DramaDirector.StartShot(5, cut);
		Play.Wait(0.5f);
		// The potion used earlier is restored so that the item tap goes through, and shot 5 ends
		// on it.
		Manager.UserProfileManager.GetSelectedProfile().InGameItemQty["Potion"] = 1;
		Play.Tap("Item1");
		Assert.Equal(2, cuts);
	}

	[Fact]
	public void TheGeneratedOpponentsHeroAdvancesFallsBackFromWhatIsBehindItAndItsSummonsFight()
	{
		Play.NewGame();
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.FakePVP;
		// A FakePVP game against a generated enemy profile; within 2 s the enemy side has more
		// than two spawns.
		Manager.UserProfileManager.EnemyProfile = new PVPProfile(true, true);
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Play.Reach("PlayGame");
		Hero enemyHero = Units.SummonedEnemyHero;
		float x = enemyHero.transform.position.x;
		Play.Wait(2f);
		// Within 2 s the enemy hero is in Go Forward and has moved more than 200 to the left of
		// where it began.
		Assert.Equal("Go Forward", enemyHero.Fsm.ActiveStateName);
		Assert.True(enemyHero.transform.position.x < x - 200f);
		Assert.True(Units.UnitCounter.EnemySpawnList.Count > 2);
		x = enemyHero.transform.position.x;
		// A G01 placed 300 to the right of the enemy hero makes it switch to Go Backward and move
		// right within 0.5 s.
		Spawn("G01", x + 300f, UnitOwner.Player);
		Play.Wait(0.5f);
		Assert.Equal("Go Backward", enemyHero.Fsm.ActiveStateName);
		Assert.True(enemyHero.transform.position.x > x);
	}

	[Fact]
	public void HealingComesFirstThenTheReadyBlowAndEveryThirdBlowIsThePowerAttack()
	{
		Battle();
		Character healer = Spawn("G03", 1000f, UnitOwner.Player);
		// The healer G03 gets a melee attack of 5 and a power attack of 20; G01 at 50 hit points
		// gives it someone to heal.
		healer.gameObject.AddComponent<MeleeAttack>().AttackPower = 5f;
		healer.gameObject.AddComponent<PowerAttack>().AttackPower = 20f;
		Spawn("G01", 900f, UnitOwner.Player).Hp = 50f;
		Spawn("E01", 1080f, UnitOwner.Enemy);
		string states = "", last = "";
		// 80 steps of 0.05 s make 4 s in all; each new state other than Wait is recorded once, so
		// the string lists the order of actions.
		for (int i = 0; i < 80; i++)
		{
			Play.Wait(0.05f);
			if (healer.Fsm.ActiveStateName != last && healer.Fsm.ActiveStateName != "Wait") states += healer.Fsm.ActiveStateName + " ";
			last = healer.Fsm.ActiveStateName;
		}
		Assert.StartsWith("Heal Melee Melee Melee Power ", states);
	}

	[Fact]
	public void AHitLosesTheDefenceNeverBelowNothingAndACriticalOneIsDoubled()
	{
		Battle();
		Character g01 = Spawn("G01", 700f, UnitOwner.Player);
		// From 150, a hit of 10 less the defence of 1 leaves 141; a critical 10 costs (10 - 1) × 2
		// = 18, leaving 123; a critical 0.5 is below the defence and costs nothing rather than
		// healing.
		g01.DealDamage(10f, 0f, 0f);
		Assert.Equal(141f, g01.Hp);
		g01.DealDamage(10f, 1f, 0f);
		Assert.Equal(123f, g01.Hp);
		g01.DealDamage(0.5f, 1f, 0f);
		Assert.Equal(123f, g01.Hp);
	}

	[Fact]
	public void TheComboBringsTheMightyAttackOnEveryUnitInReachUnlessItAimsAtTheAir()
	{
		Battle();
		Character g01 = Spawn("G01", 1000f, UnitOwner.Player);
		// G01 gets a mighty attack of 40 and five combo points; while CheckAirUnit is set G01 is
		// seen in Melee, and once it is cleared the mighty attack lands on both E01s.
		MightyAttack mighty = g01.gameObject.AddComponent<MightyAttack>();
		mighty.AttackPower = 40f;
		MeleeAttack melee = g01.GetComponent<MeleeAttack>();
		for (int i = 0; i < 5; i++) melee.AccumulateCombo();
		mighty.CheckAirUnit = true;
		Character near = Spawn("E01", 1050f, UnitOwner.Enemy);
		Character far = Spawn("E01", 1090f, UnitOwner.Enemy);
		Play.Wait(0.2f);
		Assert.Equal("Melee", g01.Fsm.ActiveStateName);
		Play.Wait(1f);
		mighty.CheckAirUnit = false;
		Play.Wait(0.8f);
		// The near E01 took one melee hit of 11 plus the mighty 40 less defence, 39; the far one
		// took only the 39.
		Assert.Equal(120f - 11f - 39f, near.Hp);
		Assert.Equal(120f - 39f, far.Hp);
	}

	[Fact]
	public void AStoryActorKilledDuringItsTalkLetsTheShotEndAndTheWavesCome()
	{
		Battle(stage: 3);
		Play.Wait(2f);
		Play.Find<Character>("E_TALK/Body").DealDamage(500f, 0f, 0f);
		Play.Wait(0.5f);
		Play.Tap("DialogPopup/confirmBtnGO");
		Play.Tap("DialogPopup/confirmBtnGO");
		Play.Wait(1f);
		Play.Tap("DialogPopup/confirmBtnGO");
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("DialogPopup"));
		Play.Wait(4f);
		Assert.NotNull(GameObject.Find("Wave02_01_E01"));
	}

	[Fact]
	public void TheUnitsLevelsBringThePowerAttackAndTheMightyAttackThroughTheCombo()
	{
		Battle();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// The army level is read when a unit spawns, so the profile changes between the two
		// spawns: the first G01 is level 2 and the second level 3.
		profile.AllArmyLevel["G01"] = Manager.ArmyUnitConfig.GetSpecificLevel("G01", 2);
		Character[] units = { Spawn("G01", 1000f, UnitOwner.Player), null };
		profile.AllArmyLevel["G01"] = Manager.ArmyUnitConfig.GetSpecificLevel("G01", 3);
		units[1] = Spawn("G01", 1700f, UnitOwner.Player);
		Spawn("E01", 1080f, UnitOwner.Enemy);
		Spawn("E01", 1780f, UnitOwner.Enemy);
		string[] states = { "", "" }, last = { "", "" };
		// 150 steps of 0.05 s make 7.5 s, with Wait and Walk left out of the records.
		for (int i = 0; i < 150; i++)
		{
			Play.Wait(0.05f);
			for (int u = 0; u < 2; u++)
			{
				string state = units[u].Fsm.ActiveStateName;
				if (state != last[u] && state != "Wait" && state != "Walk") states[u] += state + " ";
				last[u] = state;
			}
		}
		// Level 2 brings the power attack after three melee blows, and level 3 the mighty attack
		// after five.
		Assert.StartsWith("Melee Melee Melee Power ", states[0]);
		Assert.StartsWith("Melee Melee Melee Melee Melee Mighty ", states[1]);
	}

	[Fact]
	public void ASweepSpendsWhatFellsAUnitAndGoesOnToTheNext()
	{
		Battle();
		// E02 at 1100 stands in front of E01 at 1300, so the tide reaches it first.
		Character e02 = Spawn("E02", 1100f, UnitOwner.Enemy);
		Character e01 = Spawn("E01", 1300f, UnitOwner.Enemy);
		Play.Find<SkillButton>("Skill1").heroControl.SpCoolDownTimer[0] = 0f;
		Play.Wait(0.1f);
		Play.Tap("Skill1");
		Play.Wait(2f);
		Assert.True(e02.Hp <= 0f);
		// The tide's 100 less E02's 90 hit points, less E01's defence of 1, doubled when critical.
		Assert.Contains(120f - e01.Hp, new[] { 9f, 18f });
	}
}
