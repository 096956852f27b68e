/*
 * Tests scene flow through Manager.SceneManager and the Play helpers: the loading screen between
 * scenes, moving between the menus with Continue and Back, and the Ending scene after the winning
 * battle. The last test checks that console commands with a bad number argument fall back to the
 * same output as an unknown command.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void LoadingScreenShowsTitleAndTipThenLoadsTheNextScene()
	{
		Play.NewGame();
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Map);
		Play.Wait(0.1f);
		// The loading screen is its own scene, shown before the target loads.
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Tips", Play.Find<UISysFontLabel>("sysTipsTitle").Text);
		// The tip shows resolved text, not its raw key.
		Assert.DoesNotContain("txt_tips", Play.Find<UISysFontLabel>("sysTips").Text);
		UILabel progress = Play.Find<UILabel>("progressText");
		Play.Wait(0.5f);
		Assert.Matches("^[0-9]+%$", progress.text);
		Play.Reach("Map");
		Assert.Equal(Scene.Map, Manager.SceneManager.CurrentScene);
		// Nothing was logged as an error along the way.
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void ContinueAndBackMoveBetweenTheMenus()
	{
		Play.NewGame();
		// The opening is marked watched, so Continue goes straight to the upgrade menu.
		Manager.UserProfileManager.isWatchedOpening = true;
		Play.Tap("Continue");
		Play.Reach("UpgradeMenu");
		Manager.SceneManager.OnClickContinue();
		Play.Reach("Map");
		// SceneManager remembers the scene it came from, which Back uses: Map goes back to
		// UpgradeMenu, and UpgradeMenu to Title.
		Assert.Equal(Scene.UpgradeMenu, Manager.SceneManager.LastScene);
		Manager.SceneManager.OnClickBack();
		Play.Reach("UpgradeMenu");
		Manager.SceneManager.OnClickBack();
		Play.Reach("Title");
	}

	[Fact]
	public void TheWinThatEndsTheGameContinuesToTheEndingWhichClearsTheFlagInTheSave()
	{
		Play.NewGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		// The furthest stage is set to dungeon 2, stage 2, the stage whose win ends the game here.
		Manager.UserProfileManager.AddKeyPairConfig("Hero1_" + UserProfileManager.KEY_LEVEL_PROGRESS, "2,2");
		// With the rating chance at 0, no rating popup comes between the win and the Ending scene.
		Manager.UserProfileManager.RatingPopupPercentage = 0;
		profile.CurrentDungeon = 2;
		profile.CurrentStage = 2;
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Play.Reach("PlayGame");
		Play.Find<UnitManager>("GameCore").EnemyPortal.Hp = 0f;
		Play.Wait(1f);
		Play.Tap("okButton");
		Play.Reach("Ending");
		Play.Tap("continueButton");
		Play.Reach("UpgradeMenu");
		Play.Restart();
		// After the ending has been continued, the saved profile no longer has the game-ended
		// flag.
		Assert.False(Manager.UserProfileManager.GetSelectedProfile().IsGameEnded);
	}

	[Fact]
	public void ABadNumberPrintsTheCommandsAsAnUnknownCommandDoes()
	{
		Play.NewGame();
		StringWriter unknown = new StringWriter();
		StringWriter bad = new StringWriter();
		Player.Command("jump", unknown);
		foreach (string line in new[] { "wait abc", "hold Continue x", "slide Continue y" })
			Player.Command(line, bad);
		// Three bad lines must print exactly three copies of the unknown-command output.
		Assert.Equal(unknown.ToString() + unknown + unknown, bad.ToString());
	}
}
