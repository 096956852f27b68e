/*
 * Checks the Map scene and the screens around it: continuing to the selection menu, drawing and
 * revealing stage points, the rating prompt, the daily reward, buying and unlocking dungeons, and
 * the selection menu's info panel. Tests start from Play.NewGame, shape the profile through
 * Profile and StandAt, then load the map with ToMap; Play.Restart reloads the same save to check
 * what was kept.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MapTests
{
	private static UserProfile Profile
	{
		// Read anew on every use, so it follows whichever profile is selected after a new game or
		// a restart.
		get { return Manager.UserProfileManager.GetSelectedProfile(); }
	}

	private static void ToMap()
	{
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Map);
		Play.Wait(0.1f);
		Play.Reach("Map");
	}

	/// <summary>Stands the profile at a stage reached before, with the new-dungeon note already given.</summary>
	private static void StandAt(int dungeon, int stage)
	{
		// The hero's saved progress is a string of the form "dungeon,stage", so StandAt(1, 3)
		// stores "1,3".
		Manager.UserProfileManager.AddKeyPairConfig(Profile.HeroKey + "_" + UserProfileManager.KEY_LEVEL_PROGRESS, dungeon + "," + stage);
		Profile.CurrentDungeon = dungeon;
		Profile.CurrentStage = stage;
		Profile.UnlockNotificationDungeon = dungeon;
	}

	[Fact]
	public void MapContinuesAndGoesBackAndEscapeClosesAPopupFirst()
	{
		Play.NewGame();
		ToMap();
		// continueBtn leads to SelectionMenu, and Back returns to the map.
		Play.Tap("continueBtn");
		Play.Reach("SelectionMenu");
		Play.Tap("Back");
		Play.Reach("Map");
		Play.Tap("rewardButton");
		Play.Wait(0.5f);
		// With the reward popup up, the first escape only closes it and the second leaves the map
		// for UpgradeMenu, with no error logged along the way.
		Player.Command("escape", null);
		Play.Wait(0.5f);
		Assert.False(Manager.PopupManager.IsShowing);
		Assert.Equal("Map", Application.loadedLevelName);
		Player.Command("escape", null);
		Play.Reach("UpgradeMenu");
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void MapDrawsTheStagesUpToTheCurrentOneAndRevealsANewOneOnce()
	{
		Play.NewGame();
		StandAt(1, 3);
		// Saved so that the later Play.Restart reloads the same stage.
		Profile.SaveUserProfile();
		ToMap();
		UIEnhancedImageButton current = Play.Find<UIEnhancedImageButton>("Map/pointGroup/MapPoint-3");
		// At dungeon 1 stage 3 the map draws three points joined by two lines; the current point
		// starts hidden, fades in within 2.5 s, and after a restart is shown at once.
		Assert.Equal(3, Play.Find<Transform>("Map/pointGroup").childCount);
		Assert.Equal(2, Play.Find<Transform>("Map/lineGroup").childCount);
		Assert.False(current.lable.enabled);
		Assert.Equal(0f, current.target.alpha);
		Play.Wait(2.5f);
		Assert.True(current.lable.enabled);
		Assert.Equal(1f, current.target.alpha);
		Play.Restart();
		ToMap();
		Assert.True(Play.Find<UIEnhancedImageButton>("Map/pointGroup/MapPoint-3").lable.enabled);
	}

	[Fact]
	public void RatingPromptAtStageFiveOpensTheStorePage()
	{
		Play.NewGame();
		// Dungeon 2 stage 2 brings up the rating prompt 2.5 s after the map loads; confirming
		// opens exactly one store URL and sets the chance to 0.
		StandAt(2, 2);
		ToMap();
		Play.Wait(2.5f);
		Assert.Equal("Enjoying the game? Please rate it in the store!", Play.Find<UILabel>("MessagePopup/message").text);
		Play.Tap("confirmBtnGO");
		Assert.StartsWith("market://details?id=", Assert.Single(Application.openedURLs));
		Assert.Equal(0f, Manager.UserProfileManager.RatingPopupPercentage);
	}

	[Fact]
	public void EachRefusalHalvesTheRatingChanceUntilItEnds()
	{
		Play.NewGame();
		StandAt(2, 2);
		ToMap();
		Play.Wait(2.5f);
		// Traced: a cancel leaves 0.5, a close takes 0.5 to 0.25, and a cancel at 0.25 drops it to
		// 0 instead of 0.125; at 0 the prompt does not return on the next visit.
		Play.Tap("cancelBtnGO");
		Assert.Equal(0.5f, Manager.UserProfileManager.RatingPopupPercentage);
		MapPanel map = Play.Find<MapPanel>("Map");
		map.PressRatingPopup(PopupResponse.Close);
		Assert.Equal(0.25f, Manager.UserProfileManager.RatingPopupPercentage);
		map.PressRatingPopup(PopupResponse.Cancel);
		Assert.Equal(0f, Manager.UserProfileManager.RatingPopupPercentage);
		Play.Wait(0.5f);
		ToMap();
		Play.Wait(2.5f);
		Assert.False(Manager.PopupManager.IsShowing);
	}

	[Fact]
	public void DailyRewardIsGivenOnceADayAndMarksTheDays()
	{
		Play.NewGame();
		ToMap();
		// The first claim gives one gem, lights only the day 1 glow and removes the reward button,
		// which stays gone after a restart; showing the popup again the same day gives nothing.
		Play.Tap("rewardButton");
		Assert.Equal(1, Profile.Gems);
		Assert.True(Play.Find<UISprite>("DailyRewardPopup/DailyRewardContent1/awardGlowImage").enabled);
		Assert.False(Play.Find<UISprite>("DailyRewardPopup/DailyRewardContent2/awardGlowImage").enabled);
		Assert.Equal("Day 1", Play.Find<UILabel>("DailyRewardPopup/DailyRewardContent1/awardDay").text);
		Assert.Null(GameObject.Find("rewardButton"));
		Play.Restart();
		ToMap();
		Assert.Null(GameObject.Find("rewardButton"));
		Manager.DailyRewardManager.ShowDailyRewardPopup();
		Assert.Equal(1, Manager.UserProfileManager.GetSelectedProfile().Gems);
	}

	[Fact]
	public void TheStreakGoesOnTheNextDayAndStartsAgainAfterASkippedDay()
	{
		Play.NewGame();
		DailyRewardManager daily = Manager.DailyRewardManager;
		UserProfileManager profileManager = Manager.UserProfileManager;
		daily.ShowDailyRewardPopup();
		Assert.False(daily.HasDailyReward());
		// Moving FirstAwardDayTime back one day makes a reward due again, and the streak goes to
		// day 2 with a second gem; moving it back two days skips a day, so the streak restarts at
		// 1 and the date becomes today.
		profileManager.FirstAwardDayTime = profileManager.FirstAwardDayTime.AddDays(-1);
		Assert.True(daily.HasDailyReward());
		daily.ShowDailyRewardPopup();
		Assert.Equal(2, daily.AwardGift);
		Assert.Equal(2, Profile.Gems);
		profileManager.FirstAwardDayTime = profileManager.FirstAwardDayTime.AddDays(-2);
		daily.ShowDailyRewardPopup();
		Assert.Equal(1, daily.AwardGift);
		Assert.Equal(DateTime.Today, profileManager.FirstAwardDayTime);
		Assert.Equal(3, Profile.Gems);
	}

	[Fact]
	public void UnlockingADungeonChargesItsPriceInGems()
	{
		Play.NewGame();
		// 60 gems against a price of 50 leave 10; the dungeon is unlocked and its lock image
		// hidden, and Dungeon2 can no longer be tapped, as the command's output shows.
		Profile.Gems = 60;
		ToMap();
		Assert.True(Play.Find<UISprite>("Dungeon2/lockImage").enabled);
		Play.Tap("Dungeon2");
		Assert.Equal("50", Play.Find<UILabel>("DungeonPopup/priceLabel").text);
		Play.Wait(0.5f);
		Play.Tap("confirmBtnGO");
		Assert.Equal(10, Profile.Gems);
		Assert.True(Profile.IsDungeonUnlocked(2));
		Assert.False(Play.Find<UISprite>("Dungeon2/lockImage").enabled);
		StringWriter output = new StringWriter();
		Player.Command("tap Dungeon2", output);
		Assert.Equal("no active object Dungeon2", output.ToString().Trim());
	}

	[Fact]
	public void ClearingADungeonOpensTheNextWhoseMessageMovesThereLockedUntilBought()
	{
		Play.NewGame();
		StandAt(1, 3);
		// Advancing from dungeon 1 stage 3 clears the dungeon: the map shows the Dark Cave message
		// and reloads with four points while Dungeon2 stays locked, and the selection menu already
		// lists E03.
		Profile.Advance();
		ToMap();
		Play.Wait(2.5f);
		Assert.Equal("Dark Cave", Play.Find<UILabel>("MessagePopup/title").text);
		Play.Tap("MessagePopup/confirmBtnGO");
		Play.Wait(1f);
		Play.Reach("Map");
		Assert.Equal(4, Play.Find<Transform>("Map/pointGroup").childCount);
		Assert.True(Play.Find<UISprite>("Dungeon2/lockImage").enabled);
		Play.Tap("continueBtn");
		Play.Reach("SelectionMenu");
		Assert.NotNull(GameObject.Find("InfoPanel/enemyPosTrans/1/E03"));
	}

	[Fact]
	public void AFailedChargeIsRefundedAndTheDungeonStaysLocked()
	{
		Play.NewGame();
		// One gem short of the price, the charge fails: the gems stay at 49 and the dungeon stays
		// locked, also after a restart.
		Profile.Gems = 49;
		ToMap();
		Play.Tap("Dungeon2");
		Play.Wait(0.5f);
		Play.Tap("confirmBtnGO");
		Assert.Equal(49, Profile.Gems);
		Play.Restart();
		Assert.Equal(49, Profile.Gems);
		Assert.False(Profile.IsDungeonUnlocked(2));
	}

	[Fact]
	public void InfoPanelShowsTheStageEnemiesAndTheChosenSkillAndSlidesInAndOut()
	{
		Play.NewGame();
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.SelectionMenu);
		Play.Reach("SelectionMenu");
		// The info panel's enemy previews are inert: no HUD, a disabled state machine and the Idle
		// animation.
		GameObject enemy = GameObject.Find("InfoPanel/enemyPosTrans/1/E01");
		Assert.Null(enemy.transform.Find("HUD"));
		Assert.False(enemy.GetComponent<PlayMakerFSM>().enabled);
		Assert.Equal("Idle", enemy.GetComponent<Character>().CharAnimation.animationName);
		Assert.NotNull(GameObject.Find("InfoPanel/enemyPosTrans/2/E02"));
		InfoPanel panel = Play.Find<InfoPanel>("InfoPanel");
		// Showing a skill sets the name and the skill icon colour; closeButtonDispatcher then
		// moves the panel to x 0 and back out to x 400, each within 1.2 s.
		panel.setupInfo(SelectionTab.Skill, Manager.SpConfig.GetDefinitionByInternalKey("H1SP01"));
		Assert.Equal("Tidal Slash", Play.Find<UILabel>("InfoPanel/objectName").text);
		Assert.Equal(UpgradeManager.COLOR_SKILL_ICON, Play.Find<UISprite>("InfoPanel/imageBG").color);
		Play.Tap("closeButtonDispatcher");
		Play.Wait(1.2f);
		Assert.Equal(Vector3.zero, panel.transform.localPosition);
		Play.Tap("closeButtonDispatcher");
		Play.Wait(1.2f);
		Assert.Equal(new Vector3(400f, 0f, 0f), panel.transform.localPosition);
	}
}
