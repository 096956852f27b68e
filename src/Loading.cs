/*
 * Shows a loading screen with a random tip and displays asynchronous load progress as a percentage
 * each frame. Half a second after Start, it asks the scene manager to load the next scene.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    [SerializeField]
	private tk2dSprite randomIcon;
	
	[SerializeField]
	private UILabel progressText;

	[SerializeField]
	private UILabel tipsTitle;

	[SerializeField]
	private UILabel tips;

    [SerializeField]
	private UISysFontLabel sysTipsTitle;

	[SerializeField]
	private UISysFontLabel sysTips;
	
	private GameObject screenPlaneClone;

    private bool loadNextScene = true;

	public void Start()
	{
        loadNextScene = true;

		if(tips != null)
		{
            Localization l = Localization.instance;
            sysTipsTitle.Text = l.Get("txt_title");
            // With int arguments, Random.Range excludes the upper bound, so the key ends in 01
            // through 08.
            sysTips.Text = l.Get("txt_tips" + Random.Range(1, 9).ToString("00"));
		}

        StartCoroutine(WaitAndPlay(0.5f));
	}

	public void Update()
	{
		if(Manager.SceneManager.IsAsync)
		{
			// A LoadProgress of 0.456 displays as 46%.
			progressText.text = Mathf.RoundToInt((Manager.SceneManager.LoadProgress*100f)) + "%";
		}
	}

    IEnumerator WaitAndPlay(float delay) 
    {
        yield return new WaitForSeconds(delay);

        Manager.SceneManager.LoadNextScene();
    }
}
