/*
 * Drives whole battles through the game's own scenes and checks what the player sees and keeps.
 * Each test starts from Play.NewGame. It reaches a battle either through the Battle helpers, which
 * set the profile's dungeon, stage and army before loading the PlayGame scene, or by loading
 * scenes itself. It then moves simulated time forward with Play.Wait and Player.Hold, taps objects
 * by path, and reads labels, the UnitManager and the selected profile. The two tests that edit
 * Manager.LevelConfig settings undo the edit in a finally block, so later tests see the stage as
 * it is configured.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>A new player starts the battle of the stage of the first dungeon with the army in the first slots.</summary>
	private static void Battle(int stage, params string[] army)
	{
		Battle(1, stage, army);
	}

	/// <summary>
	/// Everything is set on the profile before the scene load, so the battle opens with it. Army
	/// names fill slots from the first one, and later slots keep what the new profile holds.
	/// Outside the tutorial, a first-dungeon stage 1 is the only case left with the tutorial not
	/// passed.
	/// </summary>
	private static void Battle(int dungeon, int stage, params string[] army)
	{
		Play.NewGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.CurrentDungeon = dungeon;
		profile.CurrentStage = stage;
		// A save past the first stage has passed the tutorial.
		Manager.UserProfileManager.isPassedTutorial = dungeon > 1 || stage > 1;
		// The army must not be longer than SelectedSummonArmy, or the indexing throws.
		for (int i = 0; i < army.Length; i++) profile.SelectedSummonArmy[i] = army[i];
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Play.Reach("PlayGame");
	}

	/// <summary>
	/// Looked up again on every use, so after a restart it gives the new scene's UnitManager.
	/// </summary>
	private static UnitManager Units
	{
		get { return Play.Find<UnitManager>("GameCore"); }
	}

	private static void Kill(Character unit)
	{
		unit.Hp = 0f;
		// The tenth of a second lets the frame loop handle the death before the caller asserts on
		// it.
		Play.Wait(0.1f);
	}

	/// <summary>The battle of stage 2, where the hero walks over coins dropped ahead of him, ends with the fall of a portal.</summary>
	private static void PickCoinsAndEnd(bool win)
	{
		Battle(2);
		// The coins are placed 150 ahead of the hero, who covers about 150 a second (see
		// HeroMovesLeftAndRightInsideTheMap). So 1.5 seconds of Right carries him over them, and
		// the pile must be gone straight after.
		GameObject coins = Play.Find<DropItemsManager>("GameCore").LoadItem(Manager.ItemConfig.GetDefinitionByInternalKey("Coins"));
		coins.transform.position = Play.Find<Transform>("Hero").position + new Vector3(150f, 0f, 0f);
		Player.Hold("Right", 1.5f);
		Assert.Null(GameObject.Find("Coins"));
		// The enemy portal's fall is a win and the home portal's a loss. The second of waiting
		// lets the result popup open.
		Kill(win ? Units.EnemyPortal : Units.HomePortal);
		Play.Wait(1f);
	}

	/// <summary>
	/// The half-second waits let each popup open before the next tap. The last tap confirms the
	/// MessagePopup raised by the chosen pause button.
	/// </summary>
	private static void ConfirmFromPause(string button)
	{
		Play.Tap("Pause");
		Play.Wait(0.5f);
		Play.Tap(button);
		Play.Wait(0.5f);
		Play.Tap("MessagePopup/confirmBtnGO");
	}

	private static string ResultLabel(string name)
	{
		return Play.Find<UILabel>("ResultPopup/" + name).text;
	}

	[Fact]
	public void BattleOpensWithHeroPortalsSummonBarMPProgressAndCameraOnTheHero()
	{
		Battle(2, "G01");
		Assert.Equal(UnitType.Hero, Units.SummonedHero.UnitType);
		Assert.Equal(1000f, Units.HomePortal.Hp);
		Assert.Same(Units.EnemyPortal, Units.UnitCounter.EnemySpawnList["EnemyPortal"]);
		// G01's slot shows its cost of 10 MP. A new profile has a third summon slot but no fourth.
		Assert.Equal("10", Play.Find<UILabel>("SummonControl/Summon1/mpLabel").text);
		Assert.NotNull(GameObject.Find("SummonControl/Summon3"));
		Assert.Null(GameObject.Find("SummonControl/Summon4"));
		Assert.Equal("20", Play.Find<UILabel>("MPButton/mpText").text);
		Assert.Equal("100%", Play.Find<UISysFontLabel>("ProgressBar/progressLabel").Text);
		// The camera opens near the hero, not at the map's edge.
		float heroX = Units.SummonedHero.transform.position.x, cameraX = Play.Find<Transform>("Main Camera").position.x;
		Assert.InRange(heroX - cameraX, -640f, 640f);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void SummonWalksOutSpendingMPAndCoolsTheButtonDownElseRefuses()
	{
		Battle(2, "G01");
		float mp = MPGenerator.PlayerMP;
		Play.Tap("Summon1");
		Transform unit = Play.Find<Transform>("Player_G01_01");
		// A range rather than exactly mp - 10, since MP keeps rising between the tap and the read.
		Assert.InRange(MPGenerator.PlayerMP, mp - 10f, mp - 9f);
		Assert.True(Play.Find<UIFilledButton>("Summon1").filling);
		float x = unit.position.x;
		Play.Wait(1f);
		Assert.True(unit.position.x > x);
		// A tap while the button is still filling must not summon a second unit.
		Play.Tap("Summon1");
		Assert.Null(GameObject.Find("Player_G01_02"));
		Play.Wait(3f);
		// After the cooldown, 9 MP is one short of G01's cost of 10 and is refused, while 10 is
		// enough.
		MPGenerator.PlayerMP = 9f;
		Play.Tap("Summon1");
		Assert.Null(GameObject.Find("Player_G01_02"));
		MPGenerator.PlayerMP = 10f;
		Play.Tap("Summon1");
		Assert.NotNull(GameObject.Find("Player_G01_02"));
	}

	[Fact]
	public void MPRisesUpToTheCapacityOnTheBar()
	{
		Battle(2);
		float mp = MPGenerator.PlayerMP;
		Play.Wait(1f);
		// About 2 MP a second at the generator's first level. The 0.1 margin absorbs frame timing.
		Assert.InRange(MPGenerator.PlayerMP - mp, 1.9f, 2.1f);
		MPGenerator.PlayerMP = 45f;
		// From 45, four seconds would add 8, but MP stops at the capacity of 50.
		Play.Wait(4f);
		Assert.Equal(50f, MPGenerator.PlayerMP);
		Assert.Equal("50", Play.Find<UILabel>("MPButton/mpText").text);
	}

	[Fact]
	public void TappingTheMPBarLevelsTheGeneratorWhenMPAllowsUpToTheTop()
	{
		Battle(2);
		// The first level costs the 20 MP the battle opens with, leaving under 1, so the second
		// tap changes nothing.
		Play.Tap("MPButton");
		Assert.Equal("Lv 2", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		Assert.InRange(MPGenerator.PlayerMP, 0f, 1f);
		Play.Tap("MPButton");
		Assert.Equal("Lv 2", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		// Level 3 costs 40 (80 leaves 40 to 41). At level 3 a tap with 120 changes neither level
		// nor MP, so 3 is the top.
		MPGenerator.PlayerMP = 80f;
		Play.Tap("MPButton");
		Assert.Equal("Lv 3", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		Assert.InRange(MPGenerator.PlayerMP, 40f, 41f);
		MPGenerator.PlayerMP = 120f;
		Play.Tap("MPButton");
		Assert.Equal("Lv 3", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		// Precision 0 compares after rounding to whole numbers, which absorbs MP gained during the
		// tap.
		Assert.Equal(120f, MPGenerator.PlayerMP, 0);
	}

	[Fact]
	public void HeroMovesLeftAndRightInsideTheMap()
	{
		Battle(2);
		Transform hero = Play.Find<Transform>("Hero");
		float x = hero.position.x;
		// The hero starts at x = 300 (see RestartAndQuitAfterTheirConfirmation). One second of
		// Right takes him to about 450, and four seconds of Left would reach about -150, but he
		// stops at the map's limit of 150.
		Player.Hold("Right", 1f);
		Assert.InRange(hero.position.x - x, 140f, 170f);
		Player.Hold("Left", 4f);
		Assert.Equal(150f, hero.position.x);
	}

	[Fact]
	public void CameraFollowsTheHero()
	{
		Battle(2);
		// Six seconds of walking plus two of settling leave the camera about 100 ahead of the
		// hero.
		Player.Hold("Right", 6f);
		Play.Wait(2f);
		Assert.InRange(Play.Find<Transform>("Main Camera").position.x - Play.Find<Transform>("Hero").position.x, 90f, 110f);
	}

	[Fact]
	public void WavesSpawnAsTheLevelSaysAndACriticalWaveWaitsForTheFieldToClear()
	{
		Battle(2);
		Play.Wait(2f);
		// At two seconds the only counted enemy is the enemy portal.
		Assert.Single(Units.UnitCounter.EnemySpawnList);
		Play.Wait(12f);
		Assert.NotNull(GameObject.Find("Wave01_01_E01"));
		Assert.NotNull(GameObject.Find("Wave01_02_E02"));
		Assert.NotNull(GameObject.Find("Wave02_01_E02"));
		Assert.NotNull(GameObject.Find("Wave02_02_E03"));
		// By 22 seconds wave 3 has still not come, because enemies remain on the field.
		Play.Wait(8f);
		Assert.Null(GameObject.Find("Wave03_01_B01"));
		// The values are copied to a list first, since a death may remove entries from the
		// dictionary during the loop.
		foreach (Character enemy in new List<Character>(Units.UnitCounter.EnemySpawnList.Values))
			if (enemy != Units.EnemyPortal) Kill(enemy);
		Assert.Null(GameObject.Find("Wave01_01_E01"));
		// The boss comes between 1 and 2.5 seconds after the field clears, not at once.
		Play.Wait(1f);
		Assert.Null(GameObject.Find("Wave03_01_B01"));
		Play.Wait(1.5f);
		Assert.NotNull(GameObject.Find("Wave03_01_B01"));
	}

	[Fact]
	public void AStoryWaveAfterAnArmyWaitsForTheFieldToClearThenStartsItsShot()
	{
		// The stage 2 definition is shared, so the story wave (shot 3) is inserted as its second
		// entry and removed in the finally block.
		Definition stage = Manager.LevelConfig.GetLevelSetting(2);
		ObjectLevelDefinition story = new ObjectLevelDefinition("2");
		story.AttributeMap["StoryWave"] = "true";
		story.AttributeMap["ShotID"] = "3";
		stage.LevelArray.Insert(1, story);
		try
		{
			Battle(2);
			// At five seconds the first army wave is out, but the story actor E_TALK is not. It
			// appears only once the field is cleared.
			Play.Wait(5f);
			Assert.NotNull(GameObject.Find("Wave01_02_E02"));
			Assert.Null(GameObject.Find("E_TALK"));
			foreach (Character enemy in new List<Character>(Units.UnitCounter.EnemySpawnList.Values))
				if (enemy != Units.EnemyPortal) Kill(enemy);
			Play.Wait(1f);
			Assert.NotNull(GameObject.Find("E_TALK"));
		}
		finally
		{
			stage.LevelArray.Remove(story);
		}
	}

	[Fact]
	public void EnemiesLeftBarFallsAsEnemiesDie()
	{
		Battle(2);
		Play.Wait(3.5f);
		// The stage's five counted enemies (two waves of two plus the boss) make one death worth
		// 20%, so the bar reads 80%.
		Kill(Play.Find<Character>("Wave01_01_E01/Body"));
		Assert.Equal("80%", Play.Find<UISysFontLabel>("ProgressBar/progressLabel").Text);
	}

	[Fact]
	public void SummonBarLaysTheArmyOutWithEmptySlotsUpToTheLimitAndHidesTheLockedOnes()
	{
		Battle(2, "Lock", "G02", "Lock", "Lock", "Lock", "Lock", "G01");
		// G01 costs 10 (see the opening test), so the 15 in Summon1 is G02's cost.
		Assert.Equal("15", Play.Find<UILabel>("SummonControl/Summon1/mpLabel").text);
		Assert.False(Play.Find<UILabel>("SummonControl/Summon2/mpLabel").enabled);
		Assert.Null(GameObject.Find("SummonControl/Summon4"));
		Assert.Equal("10", Play.Find<UILabel>("SummonControl/Summon7/mpLabel").text);
	}

	[Fact]
	public void PauseStopsTheBattleUntilResumedAndEscapeClosesOnlyTheTopPopup()
	{
		Battle(2);
		Play.Tap("Pause");
		Play.Wait(0.5f);
		float mp = MPGenerator.PlayerMP;
		Play.Wait(1f);
		// With the pause popup up, a second passes without any MP gain.
		Assert.Equal(mp, MPGenerator.PlayerMP);
		Play.Tap("restartButtonGO");
		Play.Wait(0.5f);
		// Escape closes the restart confirmation and leaves the pause popup beneath it.
		Engine.Press(KeyCode.Escape);
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("MessagePopup"));
		Assert.NotNull(GameObject.Find("PausePopup"));
		Play.Tap("continueButtonGO");
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("PausePopup"));
		Play.Wait(1f);
		Assert.True(MPGenerator.PlayerMP > mp);
	}

	[Fact]
	public void RestartAndQuitAfterTheirConfirmation()
	{
		Battle(2);
		// The hero is moved off his start, so after the restart x = 300 shows a fresh battle.
		Player.Hold("Right", 1f);
		ConfirmFromPause("restartButtonGO");
		Play.Reach("Loading");
		Play.Reach("PlayGame");
		Assert.Equal(300f, Play.Find<Transform>("Hero").position.x);
		ConfirmFromPause("exitButtonGO");
		Play.Reach("UpgradeMenu");
	}

	[Fact]
	public void BackgroundStopsTimeAndSoundOutsideTheBattleAndPausesTheBattle()
	{
		Play.NewGame();
		Player.Device(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Player.Device(false);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Play.Reach("PlayGame");
		// In a battle, coming back from the background leaves the battle paused with its popup
		// open, rather than resuming.
		Player.Device(true);
		Player.Device(false);
		Play.Wait(0.5f);
		Assert.NotNull(GameObject.Find("PausePopup"));
		Assert.True(Play.Find<LevelManager>("GameCore").isGamePaused());
	}

	[Fact]
	public void WinShowsTheAwardAndPickedCoinsAndAdvancesTheStageKeptAcrossRuns()
	{
		PickCoinsAndEnd(true);
		Assert.Equal("Victory!", ResultLabel("resultTitleLabel"));
		// A loss pays only the 10 picked coins (see LossKeepsThePickedCoinsOnly), so the 160 here
		// is those 10 plus a win award of 150.
		Assert.Equal("160", ResultLabel("UILabel1"));
		Assert.Equal("icon_potion", Play.Find<UISprite>("ResultPopup/itemTable/iconPrefab/itemIcon").spriteName);
		Play.Tap("okButton");
		Play.Reach("Map");
		// The checks after the restart read what the save kept, not what the scene held.
		Play.Restart();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// The win moves the stage from 2 to 3, and adds one gem and one potion to the 160 coins.
		Assert.Equal(3, profile.CurrentStage);
		Assert.Equal(160, profile.Coins);
		Assert.Equal(1, profile.Gems);
		Assert.Equal(1, profile.InGameItemQty["Potion"]);
	}

	[Fact]
	public void LossKeepsThePickedCoinsOnly()
	{
		PickCoinsAndEnd(false);
		Assert.Equal("Defeat", ResultLabel("resultTitleLabel"));
		Assert.Equal("10", ResultLabel("UILabel1"));
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Assert.Equal(10, profile.Coins);
		Assert.Equal(0, profile.Gems);
		// A loss leaves the profile on stage 2.
		Assert.Equal(2, profile.CurrentStage);
	}

	[Fact]
	public void ReplayedStagePaysTheAwardByTheReplayFactors()
	{
		Battle(2);
		// With this progress entry the stage counts as replayed: the award falls from 150 to 75
		// and pays no gem.
		Manager.UserProfileManager.AddKeyPairConfig("Hero1_LevelProgress", "1,3");
		Kill(Units.EnemyPortal);
		Play.Wait(1f);
		Assert.Equal("75", ResultLabel("UILabel1"));
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Assert.Equal(75, profile.Coins);
		Assert.Equal(0, profile.Gems);
	}

	[Fact]
	public void RatingPromptAfterTheBattleThatReachesStageFive()
	{
		// Two int arguments pick the three-parameter Battle (dungeon 2, stage 1), since an int
		// cannot fill the string army.
		Battle(2, 1);
		Kill(Units.EnemyPortal);
		Play.Wait(1f);
		Play.Tap("okButton");
		Play.Wait(0.5f);
		Play.Tap("MessagePopup/confirmBtnGO");
		// Confirming the prompt opens a store page through Application.OpenURL, which the test
		// records in openedURLs.
		Assert.StartsWith("market://details?id=", Application.openedURLs[0]);
		Assert.Equal(0f, Manager.UserProfileManager.RatingPopupPercentage);
		Play.Reach("Map");
	}

	[Fact]
	public void LeavingTheTutorialBattleMarksItPassedAndGoesToTheUpgradeMenuOrBackToOptions()
	{
		// A new profile's stage 1 is the tutorial battle, since Battle leaves isPassedTutorial
		// false there.
		Battle(1);
		Assert.True(Manager.UserProfileManager.ActiveTutorial);
		ConfirmFromPause("exitButtonGO");
		Play.Reach("UpgradeMenu");
		Assert.True(Manager.UserProfileManager.isPassedTutorial);
		Assert.False(Manager.UserProfileManager.ActiveTutorial);
		// Started from the Options scene, the tutorial returns there when left, instead of going
		// to the upgrade menu.
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
		Play.Reach("Option");
		Play.Tap("tutorialButton");
		Play.Reach("PlayGame");
		ConfirmFromPause("exitButtonGO");
		Play.Reach("Option");
	}

	[Fact]
	public void WinningTheTutorialMarksItPassedTurnsItOffAndMovesOnToStageTwo()
	{
		Battle(1);
		Kill(Units.EnemyPortal);
		Play.Wait(1f);
		Assert.True(Manager.UserProfileManager.isPassedTutorial);
		Assert.False(Manager.UserProfileManager.ActiveTutorial);
		Assert.Equal(2, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);
	}

	[Fact]
	public void TheTutorialReplayedOnStageThreeIsStageOnesBattleWithItsOwnArmyAndLeavesTheStage()
	{
		Play.NewGame();
		Manager.UserProfileManager.isPassedTutorial = true;
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// Two Advance calls carry the new profile from stage 1 to stage 3.
		profile.Advance();
		profile.Advance();
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
		Play.Reach("Option");
		Play.Tap("tutorialButton");
		Play.Reach("PlayGame");
		Play.Wait(1f);
		Assert.NotNull(GameObject.Find("E_GUIDE"));
		Assert.Equal("10", Play.Find<UILabel>("SummonControl/Summon1/mpLabel").text);
		Kill(Units.EnemyPortal);
		Play.Wait(1f);
		// Winning the replayed tutorial moves nothing on: both the current stage and dungeon 1's
		// last stage stay 3.
		Assert.Equal(3, profile.CurrentStage);
		Assert.Equal(3, profile.GetLastStage(1));
	}

	[Fact]
	public void TheEnemiesLeftBarCountsAStoryActor()
	{
		Battle(3);
		Play.Wait(1f);
		// Killing the story actor alone takes the bar to 80%, so it counts as one of the stage's
		// five enemies.
		Kill(Play.Find<Character>("E_TALK/Body"));
		Assert.Equal("80%", Play.Find<UISysFontLabel>("ProgressBar/progressLabel").Text);
	}

	[Fact]
	public void StoryShotPausesMPRunsItsActionsAndWaitsForTheMPUpgradeUnderTheHintArrow()
	{
		Battle(1);
		float mp = MPGenerator.PlayerMP;
		Play.Wait(1f);
		// During the story shot MP does not rise, and the hero's buttons are disabled.
		Assert.Equal(mp, MPGenerator.PlayerMP);
		Assert.True(Play.Find<HeroControlButton>("Left").DisableControl);
		Play.Wait(2f);
		Assert.InRange(Play.Find<Transform>("E_GUIDE").position.x, 500f, 600f);
		Assert.NotNull(GameObject.Find("Coins"));
		// The shot itself grants MP, more than 10 above the start.
		Assert.True(MPGenerator.PlayerMP > mp + 10f);
		Assert.NotNull(GameObject.Find("HintsPopup/arrowPoint"));
		Play.Wait(2f);
		// Two more seconds without the tap leave the generator at level 1, so the shot waits for
		// the upgrade.
		Assert.Equal("Lv 1", Play.Find<UISysFontLabel>("MPButton/mpLvText").Text);
		Play.Tap("MPButton");
		Play.Wait(0.5f);
		Assert.Null(GameObject.Find("HintsPopup"));
		Assert.False(Play.Find<HeroControlButton>("Left").DisableControl);
		Play.Wait(1f);
		Assert.NotNull(GameObject.Find("Wave03_01_E01"));
	}

	[Fact]
	public void CoinsPickedOnALevelWithABonusRateCountTheBonus()
	{
		Battle(2);
		// The rate is removed before the hero reaches the coins, yet 15 is expected. So it must
		// apply when the pile is loaded: 10 coins × 1.5 = 15.
		System.Collections.Hashtable setting = Manager.LevelConfig.GetLevelSetting(LevelManager.CurrentLevel).AttributeMap;
		setting["bonusRate"] = "1.5";
		try
		{
			GameObject coins = Play.Find<DropItemsManager>("GameCore").LoadItem(Manager.ItemConfig.GetDefinitionByInternalKey("Coins"));
			coins.transform.position = Play.Find<Transform>("Hero").position + new Vector3(150f, 0f, 0f);
		}
		finally
		{
			setting.Remove("bonusRate");
		}
		Player.Hold("Right", 1.5f);
		Assert.Equal(15, Play.Find<DropItemsManager>("GameCore").CollectedCoins);
		Assert.Equal(15, Manager.UserProfileManager.GetSelectedProfile().Coins);
	}
}
