/*
 * On start, compares the loaded level with targetStage and calls StartHints when they match;
 * otherwise it disables itself, so Unity stops calling its update messages.
 */
using UnityEngine;

public class HintsController : MonoBehaviour 
{
    private UserProfile currentProfile;

    public int      targetStage;
    public string[] dialogKeyList;
    public string[] hintsKeyList;
    
    private int     currentIndex;

	void Start () 
    {
        currentProfile = Manager.UserProfileManager.GetSelectedProfile();
        int currentStage = LevelManager.CurrentLevel;
        if (targetStage == currentStage)
        {
            StartHints();
        }
        else
        {
            enabled = false;
        }
	}
	
    void StartHints()
    {
    }
}
