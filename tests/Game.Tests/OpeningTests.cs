/*
 * Covers the opening cutscene, the Options screen, the Ending screen, and how back and escape move
 * between screens. OpenOptions taps Options and waits for the Option scene, Visit loads any scene
 * through the loading screen, and EscapeClosesThePopupFirst checks that escape with a popup up
 * only closes the popup. Tests start from Play.NewGame, and Play.Restart checks what the save
 * keeps.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OpeningTests
{
	private static void OpenOptions()
	{
		Play.Tap("Options");
		Play.Reach("Option");
	}

	/// <summary>Loads a scene through the loading screen, as the game's other screens send the player there.</summary>
	private static void Visit(Scene scene)
	{
		Manager.SceneManager.LoadSceneWithLoadingScreen(scene);
		Play.Reach(scene.ToString());
	}

	/// <summary>Escape with a popup up closes the popup and leaves the screen where it is.</summary>
	private static void EscapeClosesThePopupFirst()
	{
		// The scene name is taken first so the check after escape can show that no scene change
		// happened.
		string scene = Application.loadedLevelName;
		Play.Wait(0.5f);
		Player.Command("escape", null);
		Play.Wait(0.5f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.False(Manager.PopupManager.IsShowing);
	}

	[Fact]
	public void OpeningShowsItsCaptionsInTurnAndSkipsToTheBattleOnlyOnceAllowed()
	{
		Play.NewGame();
		// PVP is set so the test can show that skipping to the battle puts the mode back to PVE.
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVP;
		Play.Tap("Continue");
		Play.Reach("OP_Hero1");
		UISysFontLabel caption = Play.Find<UISysFontLabel>("sysScriptLabel");
		Play.Wait(1f);
		Assert.Equal(Localization.instance.Get("txt_opening01"), caption.Text);
		// Within the first 7.5 s neither the skip nor escape leaves the opening, and by then the
		// second caption is up.
		Play.Tap("skipButton");
		Player.Command("escape", null);
		Play.Wait(6.5f);
		Assert.Equal("OP_Hero1", Application.loadedLevelName);
		Assert.Equal(Localization.instance.Get("txt_opening02"), caption.Text);
		// A message popup shown over the opening is closed by escape without leaving the scene.
		Manager.PopupManager.ShowPopup(PopupType.Message, null, Manager.PopupConfig.GetMessageSettingHash("OK"));
		EscapeClosesThePopupFirst();
		// The skip now goes straight to PlayGame, since the tutorial is not yet passed, and marks
		// the opening as watched.
		Play.Tap("skipButton");
		Play.Reach("PlayGame");
		Assert.True(Manager.UserProfileManager.isWatchedOpening);
		Assert.Equal(GamePlayMode.PVE, Manager.UserProfileManager.GetSelectedProfile().GameMode);
	}

	[Fact]
	public void TheWholeOpeningLeadsToTheUpgradeMenuOnceTheTutorialIsPassed()
	{
		Play.NewGame();
		Manager.UserProfileManager.isPassedTutorial = true;
		Play.Tap("Continue");
		Play.Reach("OP_Hero1");
		// 57.5 s in, the eighth caption is showing; when it ends the opening goes to UpgradeMenu
		// because the tutorial is passed.
		Play.Wait(57.5f);
		Assert.Equal(Localization.instance.Get("txt_opening08"), Play.Find<UISysFontLabel>("sysScriptLabel").Text);
		Play.Reach("UpgradeMenu");
		Assert.True(Manager.UserProfileManager.isWatchedOpening);
	}

	[Fact]
	public void PickingAnotherLanguageReloadsTheOptionsInItAndPickingTheCurrentOneDoesNothing()
	{
		Play.NewGame();
		OpenOptions();
		// English is already the language, so tapping it leaves the scene as it is; Japanese
		// reloads Option with Japanese labels, the English button still named in English and the
		// bar under Japanese.
		Play.Tap("English");
		Assert.Equal("Option", Application.loadedLevelName);
		Play.Tap("Japanese");
		Play.Reach("Option");
		Assert.Equal(GameLanguage.Japanese, Manager.UserProfileManager.CurrentLanguage);
		Assert.Equal("オプション", Play.Find<UILabel>("title").text);
		Assert.Equal("戻る", Play.Find<UILabel>("backButton").text);
		Assert.Equal("効果音", Play.Find<UILabel>("sfxSlider").text);
		Assert.Equal("English", Play.Find<UILabel>("English").text);
		Assert.Equal(Play.Find<Transform>("Japanese").localPosition, Play.Find<Transform>("currentLangBar").localPosition);
		Assert.Null(GameObject.Find("Korean"));
	}

	[Fact]
	public void VolumesSetBySliderAndStepAreKeptAcrossRuns()
	{
		Play.NewGame();
		OpenOptions();
		// Player.Slide returns whether the slider was found; one BGMincrease step gives 0.7, and
		// after a restart both sliders show the saved volumes.
		Assert.True(Player.Slide("sfxSlider 0.3"));
		Play.Tap("BGMincrease");
		Assert.Equal(0.3f, Manager.UserProfileManager.SoundEffectVolume, 3);
		Assert.Equal(0.7f, Manager.UserProfileManager.BackgroundMusicVolume, 3);
		// The level sprites show the volume: at 0.3, sfxLevel0 and sfxLevel1 differ in colour.
		Assert.NotEqual(Play.Find<UISprite>("sfxLevel0").color, Play.Find<UISprite>("sfxLevel1").color);
		Play.Restart();
		OpenOptions();
		Assert.Equal(0.3f, Play.Find<UISlider>("sfxSlider").sliderValue, 3);
		Assert.Equal(0.7f, Play.Find<UISlider>("bgmSlider").sliderValue, 3);
	}

	[Fact]
	public void VolumeStepsReachTheEndsAndAStepPastThemIsIgnored()
	{
		Play.NewGame();
		OpenOptions();
		// At 1 an increase is ignored, six decreases bring it to 0 within 0.001, and at 0.9 an
		// increase leaves it at 0.9 instead of moving it to 1.
		Player.Slide("sfxSlider 1");
		Play.Tap("SFXincrease");
		Assert.Equal(1f, Manager.UserProfileManager.SoundEffectVolume);
		for (int i = 0; i < 6; i++) Play.Tap("SFXdecrease");
		Assert.InRange(Manager.UserProfileManager.SoundEffectVolume, 0f, 0.001f);
		Player.Slide("bgmSlider 0.9");
		Play.Tap("BGMincrease");
		Assert.Equal(0.9f, Manager.UserProfileManager.BackgroundMusicVolume, 3);
	}

	[Fact]
	public void ReplayingTheTutorialLoadsTheBattleInPveWithTheTutorialOn()
	{
		Play.NewGame();
		Manager.UserProfileManager.isPassedTutorial = true;
		// The tutorial flags and PVP mode are set to the opposite of what the replay must produce:
		// PVE with the tutorial active.
		Manager.UserProfileManager.ActiveTutorial = false;
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVP;
		OpenOptions();
		Play.Tap("tutorialButton");
		Play.Reach("PlayGame");
		Assert.Equal(GamePlayMode.PVE, Manager.UserProfileManager.GetSelectedProfile().GameMode);
		Assert.True(Manager.UserProfileManager.ActiveTutorial);
	}

	[Fact]
	public void ResetAsksFirstAndOnlyConfirmResetsTheProfile()
	{
		Play.NewGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.Coins = 500;
		profile.CurrentStage = 2;
		// Saved, with the opening marked watched, so the reset has something to undo.
		profile.SaveUserProfile();
		Manager.UserProfileManager.isWatchedOpening = true;
		OpenOptions();
		Play.Tap("resetButton");
		Play.Wait(0.5f);
		// Cancel keeps the 500 coins; confirm brings the coins to 0, the stage to 1 and the
		// opening back to unwatched.
		Play.Tap("cancelBtnGO");
		Play.Wait(0.5f);
		Assert.Equal(500, Manager.UserProfileManager.GetSelectedProfile().Coins);
		Play.Tap("resetButton");
		Play.Wait(0.5f);
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Assert.Equal(0, Manager.UserProfileManager.GetSelectedProfile().Coins);
		Assert.Equal(1, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);
		Assert.False(Manager.UserProfileManager.isWatchedOpening);
	}

	[Fact]
	public void OptionsShowTheVersionAndCustomerSupportReachesTheSdk()
	{
		Play.NewGame();
		OpenOptions();
		Assert.Equal(Manager.Version, Play.Find<UILabel>("versionLabel").text);
		// Console output is captured during the tap, and the old writer is put back in finally
		// even if the tap fails; the printed text must mention customer support.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Play.Tap("csButton");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("customer support", printed.ToString());
	}

	[Fact]
	public void EndingShowsTheHeroAndTheMessageClearsTheFlagAndContinues()
	{
		Play.NewGame();
		// Showing Ending clears IsGameEnded; Hero1's renderer is on and Hero2's is off.
		Manager.UserProfileManager.GetSelectedProfile().IsGameEnded = true;
		Visit(Scene.Ending);
		Assert.True(Play.Find<Renderer>("Hero1").enabled);
		Assert.False(Play.Find<Renderer>("Hero2").enabled);
		Assert.Equal(Localization.instance.Get("txt_EndGameMsg"), Play.Find<UILabel>("message").text);
		Assert.False(Manager.UserProfileManager.GetSelectedProfile().IsGameEnded);
		Play.Tap("continueButton");
		Play.Reach("UpgradeMenu");
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void BackAndEscapeLeaveEachScreenTheWayTheCodeSends()
	{
		Play.NewGame();
		OpenOptions();
		// The reset popup is closed by escape; then escape from Option and its back button both go
		// to Title, and escape from Ending goes to UpgradeMenu.
		Play.Tap("resetButton");
		EscapeClosesThePopupFirst();
		Play.Tap("tutorialButton");
		Play.Reach("PlayGame");
		Visit(Scene.Option);
		Player.Command("escape", null);
		Play.Reach("Title");
		OpenOptions();
		Play.Tap("backButton");
		Play.Reach("Title");
		Visit(Scene.Ending);
		Player.Command("escape", null);
		Play.Reach("UpgradeMenu");
	}

	[Fact]
	public void LanguageTablesFollowTheGameLanguageOrder()
	{
		Play.NewGame();
		TextAsset[] tables = Localization.instance.languages;
		for (int i = 0; i < tables.Length; i++)
		{
			// Table i must be named after GameLanguage value i, so the table order matches the
			// enum's numbering.
			Assert.Equal(((GameLanguage)i).ToString(), tables[i].name);
		}
	}

	[Fact]
	public void OptionsShownAgainAnswerEachTapOnce()
	{
		Play.NewGame();
		OpenOptions();
		GameObject options = GameObject.Find("Option");
		// After the screen is turned off and on again, one reset tap and one cancel must leave no
		// popup up.
		options.SetActive(false);
		options.SetActive(true);
		Play.Tap("resetButton");
		Play.Wait(0.5f);
		Play.Tap("cancelBtnGO");
		Play.Wait(0.5f);
		Assert.False(Manager.PopupManager.IsShowing);
	}
}
