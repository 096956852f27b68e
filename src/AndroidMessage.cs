/*
 * Receives a pause flag as a string and mutes and pauses all audio. During gameplay it hands the
 * pause to the in-game pause button; in any other scene it freezes time itself. The object
 * survives scene loads, so it keeps receiving these calls across scenes.
 */
using UnityEngine;
using System;

public class AndroidMessage : MonoBehaviour
{
	// Use this for initialization
	void Awake()
    {
        DontDestroyOnLoad(gameObject);
	}
    /// <summary>
    /// The flag is parsed with Convert.ToBoolean, so it must read "True" or "False" in any letter
    /// case. Any other non-null text throws.
    /// </summary>
    void OnPause(string pause)
    {
        bool isPause = Convert.ToBoolean(pause);
        Debug.Log("OnPause " + pause + " " + isPause);
        AudioListener.pause = isPause;
        AudioListener.volume = isPause ? 0 : 1;

        if (Manager.SceneManager.CurrentScene == Scene.PlayGame)
        {
            Debug.Log("OnPause Scene.PlayGame");
            GameObject pauseObject = GameObject.Find("Pause");
            if (pauseObject != null)
            {
                Debug.Log("OnPause Found Pause Button Game Object");
                PauseButton pb = pauseObject.GetComponent<PauseButton>();
                if (pb != null)
                {
                    Debug.Log("OnPause Found Pause Button Component");
                    pb.OnApplicationPause(isPause);
                }
            }
        }
        else
        {
            // Outside PlayGame, time is frozen directly. In PlayGame the pause button handles it
            // instead, and nothing is frozen if the "Pause" object or its component is absent.
            Time.timeScale = isPause ? 0 : 1;
            Debug.Log("OnPause " + Time.timeScale);
        }
    }
}
