/*
 * Pause menu popup offering resume, restart and exit. Resume reports Cancel to the owner's
 * handler. Restart and exit first open a confirmation popup, whose answer arrives in
 * ConfirmRestart or ConfirmExit; these report Confirm or Close and load a scene. isShowingAlert
 * records that such a confirmation is open, so Escape closes it before it would resume the game.
 */
using UnityEngine;
using System.Collections;

public class PausePopup : BasicPopup {
	public const string ATTKEY_POPUP_CONTINUE_BTN_LABLE = "ContinueButtonLabel";
	public const string ATTKEY_POPUP_EXIT_BTN_LABLE = "ExitButtonLabel";
    public const string ATTKEY_POPUP_RESTART_BTN_LABLE = "RestartButtonLabel";

	[SerializeField]
	private UILabel continueButtonLabel;
    [SerializeField]
    private UILabel restartButtonLabel;
	[SerializeField]
	private UILabel exitButtonLabel;
	
	[SerializeField]
	private GameObject continueButtonGO;
    [SerializeField]
    private GameObject restartButtonGO;
	[SerializeField]
	private GameObject exitButtonGO;

	private Definition def;

	/// <summary>
	/// Set when a restart or exit confirmation is shown, and cleared when that confirmation is
	/// cancelled, closed or dismissed with Escape.
	/// </summary>
	private bool isShowingAlert = false;
	private bool pressWin = false;

	protected virtual void OnEnable() {
		if(continueButtonGO) {
			UIEventListener.Get(continueButtonGO).onClick += onResumeGame;
		}

        if (restartButtonGO)
        {
            UIEventListener.Get(restartButtonGO).onClick += onRestartPressed;
        }

		if (exitButtonGO) {
			UIEventListener.Get(exitButtonGO).onClick += onExitPressed;
		}
	}
	
	void Update() {
		if(isShowing && isReady && Input.GetKeyDown(KeyCode.Escape)) {
			if(isShowingAlert) {
				isShowingAlert = false;
				// The confirmation is the last popup shown, so hiding the last popup closes it and
				// leaves the pause popup open.
				Manager.PopupManager.HideLastPopup();
			} else {
				onResumeGame(null);
			}
		}
	}
	
	public override void SetupUI(Hashtable pAttributeHash) {		
		base.SetupUI(pAttributeHash);

        if (continueButtonLabel)
        {
            // A missing label key assigns null to the label text.
            continueButtonLabel.text = (string)pAttributeHash[ATTKEY_POPUP_CONTINUE_BTN_LABLE];
        }

		if(exitButtonLabel) {
			exitButtonLabel.text = (string) pAttributeHash [ATTKEY_POPUP_EXIT_BTN_LABLE];
		}

        if (restartButtonLabel)
        {
            restartButtonLabel.text = (string)pAttributeHash[ATTKEY_POPUP_RESTART_BTN_LABLE];
        }
    }

    public void onRestartPressed(GameObject go)
    {
        Debug.Log("onRestartPressed");
        Localization l = Localization.instance;            

        if (isReady && isShowing)
        {
            // The "restart" message settings come from PopupConfig, and ConfirmRestart receives
            // the player's answer.
            Manager.PopupManager.ShowPopup(PopupType.Message, ConfirmRestart, Manager.PopupConfig.GetMessageSettingHash("restart"));
            isShowingAlert = true;
        }
    }

	public void onResumeGame(GameObject go) {
        Debug.Log("onResumeGame");
        if (isReady && isShowing) {
			if(responseHandler != null) {
				responseHandler(PopupResponse.Cancel);
			}

			Manager.PopupManager.HidePopup(showTicket);
		}
	}

	public void onExitPressed(GameObject go) {
        Debug.Log("onExitPressed");
        Localization l = Localization.instance;

		if(isReady && isShowing) {
			// The tutorial scene is matched by its enum name and exits at once, without a
			// confirmation.
			if (Manager.SceneManager.CurrentScene.ToString() == System.Enum.GetName(typeof(Scene), Scene.Tutorial)){
				ConfirmExit(PopupResponse.Confirm);
			} else {
				Manager.PopupManager.ShowPopup(PopupType.Message, ConfirmExit, Manager.PopupConfig.GetMessageSettingHash("exit"));
				isShowingAlert = true;
			}
		}
	}

	private void ConfirmExit(PopupResponse response) {
		switch(response) {
		case PopupResponse.Confirm:
			// Exiting from any scene turns the tutorial off. The first exit also marks the
			// tutorial passed and saves the profile once.
			Manager.UserProfileManager.ActiveTutorial = false;

			if(isReady && isShowing) {
				if(responseHandler != null) {
					responseHandler(PopupResponse.Close);
				}

				Manager.PopupManager.HidePopup(showTicket);
			}

			if(!Manager.UserProfileManager.isPassedTutorial) {
				Manager.UserProfileManager.isPassedTutorial = true;
				Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();
			}

			Debug.Log("ConfirmExit - LastScene :" + System.Enum.GetName(typeof(Scene), Manager.SceneManager.LastScene));

			// The game returns to Option when it was entered from there, and to UpgradeMenu
			// otherwise.
			if(Manager.SceneManager.LastScene == Scene.Option) {
				Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
			} else {
				Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
			}

			break;
		// Cancel and Close only clear the alert flag, leaving the pause popup open. Other
		// responses are ignored.
		case PopupResponse.Cancel:
		case PopupResponse.Close:
			isShowingAlert = false;
			break;
		}
	}

    private void ConfirmRestart(PopupResponse response)
    {
        switch (response)
        {
            case PopupResponse.Confirm:
                if (isReady && isShowing)
                {
                    if (responseHandler != null)
                    {
                        // The owner can tell a restart apart by this Confirm, since exit reports
                        // Close and resume reports Cancel.
                        responseHandler(PopupResponse.Confirm);
                    }

                    Manager.PopupManager.HidePopup(showTicket);
                }

                Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);

                break;
            case PopupResponse.Cancel:
            case PopupResponse.Close:
                isShowingAlert = false;
                break;
        }
    }

	/// <summary>
	/// In PVE mode, draws a zero-alpha 100x100 button at the right edge, centred vertically.
	/// Pressing it ends the level as a win through the LevelManager on the "GameCore" object, and a
	/// visible label then appears in the same spot.
	/// </summary>
	public void OnGUI2()
	{
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE){
			GUI.color = new Color(0, 0, 0,0);
			if (GUI.Button(new Rect(Screen.width - 100, Screen.height/2 - 50, 100, 100), "Win" ))
			{
				pressWin = true;
				LevelManager lvlMng = GameObject.Find("GameCore").GetComponent<LevelManager>();
				lvlMng.ProcessGameEnd(PlayerWinLose.Win);
			}
				
			if (pressWin){
				GUI.color = new Color(1, 1, 1,1);
				GUI.Label(new Rect(Screen.width - 100, Screen.height/2 - 50, 100, 100), "Pressed \"Win\"\nPress continue and wait to win"  );
			}
		}
	}
}
