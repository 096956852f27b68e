/*
 * Opens the pause popup and pauses the level through LevelManager. This happens on a click, on the
 * Escape key, or when the application is paused, and the pause state is reported to
 * pauseButtonHandler. In PVP and FakePVP the button deactivates itself and ignores clicks.
 * PauseResponse is the popup's callback and handles leaving the pause.
 */
using UnityEngine;
using System;

public class PauseButton : MonoBehaviour 
{
    public delegate void PauseButtonHandler(bool isPaused);
    public PauseButtonHandler pauseButtonHandler;

    [SerializeField]
    private UISprite pauseImage;

    private LevelManager levelManager;
    private PlayMakerFSM gameCoreFsm;

    public void Start()
    {
        if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP ||
           Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
        {
            this.gameObject.SetActiveRecursively(false);

            if(pauseImage)
            {
                pauseImage.enabled = false;
            }
        }

        levelManager = GameObject.Find("GameCore").GetComponent<LevelManager>();
        gameCoreFsm = levelManager.GetComponent<PlayMakerFSM>();
    }

    private void Update()
    {
        // Escape is ignored while any popup is showing, so it cannot open a second pause popup on
        // top of one.
        if(!Manager.PopupManager.IsShowing && Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP ||
           Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
        {
            return;
        }

        Localization localization = Localization.instance;
        // The popup is shown even when the game is already paused; only the pause call and the
        // handler are guarded.
        Manager.PopupManager.ShowPopup(PopupType.Pause, PauseResponse, Manager.PopupConfig.GetMessageSettingHash("pause"));

        if(!levelManager.isGamePaused())
        {
            levelManager.PauseInGame();

            if(pauseButtonHandler != null)
            {
                pauseButtonHandler(true);
            }

        }
    }

    private void PauseResponse(PopupResponse response)
    {
        switch(response)
        {
            case PopupResponse.Confirm:
            case PopupResponse.Cancel:
            case PopupResponse.Close:

                // Each closing response calls PauseInGame again, but only while the game reports
                // paused. The handler receives false only for Cancel; Confirm and Close pass true.
                if(levelManager.isGamePaused())
                {
                    levelManager.PauseInGame();

                    if(response == PopupResponse.Cancel && pauseButtonHandler != null)
                    {
                        pauseButtonHandler(false);
                    }
                    else if(pauseButtonHandler != null)
                    {
                        pauseButtonHandler(true);
                    }
                }
                break;
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            // A pause popup opens only if the game is not already paused and no popup is showing.
            // A null levelManager, as when Start has not run yet, also qualifies and is looked up
            // inside the try.
            if((levelManager == null) || (levelManager != null && !levelManager.isGamePaused()))
            {
                if(!Manager.PopupManager.IsShowing)
                {
                    try
                    {
                        Localization localization = Localization.instance;               
                        Manager.PopupManager.ShowPopup(PopupType.Pause, PauseResponse, Manager.PopupConfig.GetMessageSettingHash("pause"));
                        if(levelManager == null)
                        {
                            levelManager = GameObject.Find("GameCore").GetComponent<LevelManager>();
                        }
                        levelManager.PauseInGame();
                    }
                    catch(Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
            }
        }
    }
}
