/*
 * Plays the opening sequence. NextScript advances a script index, restarts a rotation tween as a
 * timer with that script's duration and cross-fades the subtitle label. The label's text is
 * swapped to the next localized line while it is invisible. When the animation ends, or on a skip
 * while skipping is allowed, control moves to the upgrade menu or the tutorial play scene,
 * depending on whether the tutorial was passed.
 */
using UnityEngine;

public class OpeningEventListener : MonoBehaviour 
{
	[SerializeField]
	private		TweenRotation	tweenTime;
	[SerializeField]
	private		TweenAlpha		tweenScriptAlpha;

	[SerializeField]
	private GameObject skipButton;
	[SerializeField]
	private UISprite skipImage;

	[SerializeField]
	private UILabel scriptLabel;
	[SerializeField]
	private UISysFontLabel sysScriptLabel;
	
	/// <summary>
	/// Durations by script index. NextScript increments before reading, so entry 0 is never used
	/// and the first line lasts 7 s.
	/// </summary>
	private float[] nextScriptTime = { 0f, 7f, 5f, 9f, 10f, 11f, 6f, 9f };
	
	private bool isPaused = false;
	private bool canSkip = false;
	
	private int scriptIndex = 0;
	
	public void Start()
	{
		Manager.Audio.PlayBackgroundMusic(Manager.Audio.SoundControl.BgmSound, false);
		NextScript();
	}
	
	private void OnEnable()
	{
		UIButtonEventDispatcher buttonEventDispatcher = skipButton.GetComponent<UIButtonEventDispatcher>();
		
		if (buttonEventDispatcher != null)
		{
			buttonEventDispatcher.ClickHandler += SkipAnimation;
		}
	}
	
	void Update()
	{
		// Escape closes the top popup if one is showing; otherwise it counts as pressing skip.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PopupManager manager = Manager.PopupManager;
			if( manager.IsShowing == true )
			{
				manager.HideLastPopup();
				return;
			}

			SkipAnimation(gameObject);
		}
	}
	
	public void NextScript()
	{
		scriptIndex++;
		
		if( scriptIndex < nextScriptTime.Length )
		{
			tweenTime.enabled = true;
			tweenTime.Reset();
			tweenTime.duration = nextScriptTime[ scriptIndex ];
			tweenTime.Play( true );
		}
		else
		{
			// Past the last entry the timer is switched off, but the label still fades to the next
			// text key.
			tweenTime.enabled = false;
		}
		
		StartFadeOutLabel();
	}
	
	public void UpdateAlpha( float value )
	{
		sysScriptLabel.color = new Color( sysScriptLabel.color.r, sysScriptLabel.color.g, sysScriptLabel.color.b,  value );
	}
	
	public void StartFadeOutLabel()
	{
		// Fades alpha from 1 to 0 over 0.5 s through UpdateAlpha, then calls StartFadeInLabel by
		// name. The label is set to full alpha as the fade begins.
		iTween.ValueTo(gameObject, iTween.Hash("from",1,"to",0,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","UpdateAlpha","oncomplete","StartFadeInLabel"));
		sysScriptLabel.color = new Color( sysScriptLabel.color.r, sysScriptLabel.color.g, sysScriptLabel.color.b,  1 );
	}
	
	public void StartFadeInLabel()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from",0,"to",1,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","UpdateAlpha","oncomplete",""));

		// The text changes while alpha is 0, using key txt_opening plus the two-digit index; index
		// 3 gives txt_opening03.
		sysScriptLabel.Text = Localization.instance.Get( "txt_opening" + scriptIndex.ToString( "00" ) );
	}
	
	public void EnableSkip()
	{
		canSkip = true;
		skipImage.enabled = true;
	}
	
	public void DisableSkip()
	{
		canSkip = false;
	}
	
	public void AnimationStart()
	{
	}
	
	public void AnimationEnd()
	{
		// A player past the tutorial goes to the upgrade menu without a profile save here; anyone
		// else goes through LoadTutorialScene, which saves.
		if( Manager.UserProfileManager.isPassedTutorial )
		{
			Manager.UserProfileManager.isWatchedOpening = true;
			Manager.SceneManager.LoadSceneWithLoadingScreen( Scene.UpgradeMenu );
		}
		else
		{
			LoadTutorialScene();
		}
	}
	
	public void SkipAnimation( GameObject sender )
	{
		// Ignored until EnableSkip has run.
		if( canSkip )
		{
			isPaused = true;
			
			LoadTutorialScene();
		}
	}
	
	public void LoadTutorialScene()
	{
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVE;
		
		Manager.UserProfileManager.isWatchedOpening = true;
		
		Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();
		
		Manager.SceneManager.LoadSceneWithLoadingScreen( Scene.PlayGame );
	}
	
	public void StartTutorial( PopupResponse response )
	{
		switch( response )
		{
			case PopupResponse.Confirm:
				LoadTutorialScene();
				break;
				
			case PopupResponse.Cancel:
				// Cancel after a skip only clears isPaused; any other cancel starts the tutorial,
				// as Confirm does.
				if( isPaused == true )
				{
					isPaused = false;
				}
				else
				{
					LoadTutorialScene();
				}
				break;
		}
	}
	
}
