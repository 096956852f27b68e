using UnityEngine;

/// <summary>
/// Loads the scenes through the loading screen and keeps the back and continue flow between the menus.
/// </summary>
public class SceneManager : MonoBehaviour
{
	private Scene currentScene = Scene.Title;
	private Scene lastScene = Scene.Title;
	private Scene nextScene = Scene.Title;
	private Scene optionOpener = Scene.Title;
	private AsyncOperation loadOperation;

	public Scene CurrentScene
	{
		get { return currentScene; }
	}

	/// <summary>
	/// The scene the player came from; reloading the same scene keeps it.
	/// </summary>
	public Scene LastScene
	{
		get { return lastScene; }
	}

	public bool IsAsync
	{
		get { return loadOperation != null && !loadOperation.isDone; }
	}

	public float LoadProgress
	{
		get { return loadOperation != null ? loadOperation.progress : 0f; }
	}

	/// <summary>
	/// Remembers the target and shows the loading screen, which calls LoadNextScene.
	/// </summary>
	public void LoadSceneWithLoadingScreen(Scene scene)
	{
		nextScene = scene;
		Application.LoadLevel(Scene.Loading.ToString());
	}

	public void LoadNextScene()
	{
		if (nextScene != currentScene)
		{
			lastScene = currentScene;
		}
		currentScene = nextScene;
		loadOperation = Application.LoadLevelAsync(nextScene.ToString());
	}

	/// <summary>
	/// Each screen asks for its banner once it is up.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (Application.loadedLevelName == currentScene.ToString())
		{
			Manager.M2Wrapper.LoadAdsWithScene(currentScene);
		}
	}

	public void OnClickContinue()
	{
		switch (currentScene)
		{
		case Scene.Title:
			// The first run shows the selected hero's opening, which goes on to the tutorial.
			LoadSceneWithLoadingScreen(Manager.UserProfileManager.isWatchedOpening ? Scene.UpgradeMenu : Opening);
			break;
		case Scene.Ending:
			LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
			break;
		case Scene.UpgradeMenu:
			LoadSceneWithLoadingScreen(Scene.Map);
			break;
		case Scene.Map:
			LoadSceneWithLoadingScreen(Scene.SelectionMenu);
			break;
		case Scene.SelectionMenu:
		case Scene.Lobby:
			LoadSceneWithLoadingScreen(Scene.PlayGame);
			break;
		case Scene.PlayGame:
			// The win that ends the game goes on to the ending, which clears the flag.
			UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
			LoadSceneWithLoadingScreen(profile.IsGameEnded ? Scene.Ending : profile.GameMode == GamePlayMode.PVE ? Scene.Map : Scene.Lobby);
			break;
		}
	}

	public void OnClickBack()
	{
		switch (currentScene)
		{
		case Scene.UpgradeMenu:
			LoadSceneWithLoadingScreen(Scene.Title);
			break;
		case Scene.Map:
			LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
			break;
		case Scene.SelectionMenu:
		case Scene.Lobby:
			LoadSceneWithLoadingScreen(Scene.Map);
			break;
		case Scene.Option:
			LoadSceneWithLoadingScreen(optionOpener);
			break;
		}
	}

	/// <summary>
	/// Opens the options; their Back returns here, also after a tutorial replayed from them.
	/// </summary>
	public void OnClickOption()
	{
		optionOpener = currentScene;
		LoadSceneWithLoadingScreen(Scene.Option);
	}

	private Scene Opening
	{
		get { return (Scene)System.Enum.Parse(typeof(Scene), "OP_" + Manager.UserProfileManager.GetSelectedHero()); }
	}

	/// <summary>
	/// The map's lobby button leads to the PVP lobby.
	/// </summary>
	public void OnClickLobby()
	{
		LoadSceneWithLoadingScreen(Scene.Lobby);
	}
}
