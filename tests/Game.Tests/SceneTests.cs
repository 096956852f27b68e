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
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Tips", Play.Find<UISysFontLabel>("sysTipsTitle").Text);
		Assert.DoesNotContain("txt_tips", Play.Find<UISysFontLabel>("sysTips").Text);
		UILabel progress = Play.Find<UILabel>("progressText");
		Play.Wait(0.5f);
		Assert.Matches("^[0-9]+%$", progress.text);
		Play.Reach("Map");
		Assert.Equal(Scene.Map, Manager.SceneManager.CurrentScene);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void ContinueAndBackMoveBetweenTheMenus()
	{
		Play.NewGame();
		Manager.UserProfileManager.isWatchedOpening = true;
		Play.Tap("Continue");
		Play.Reach("UpgradeMenu");
		Manager.SceneManager.OnClickContinue();
		Play.Reach("Map");
		Assert.Equal(Scene.UpgradeMenu, Manager.SceneManager.LastScene);
		Manager.SceneManager.OnClickBack();
		Play.Reach("UpgradeMenu");
		Manager.SceneManager.OnClickBack();
		Play.Reach("Title");
	}
}
