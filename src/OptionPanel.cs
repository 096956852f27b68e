/*
 * Options screen that shows the version, mirrors the stored sound-effect and music volumes on two
 * sliders, and wires the reset, back, tutorial and customer-support buttons through their
 * UIButtonEventDispatcher components. OnEnable subscribes the four click handlers and reloads the
 * slider values from the profile; OnDisable removes the same four. A slider change recolours its
 * level sprites, plays a preview when the value differs from the stored one, then stores the new
 * volume and reloads audio. Escape closes the top popup if one is showing, otherwise goes back.
 */
using UnityEngine;
using System;

public class OptionPanel : MonoBehaviour {

	[SerializeField] private GameObject		backButton;
	[SerializeField] private GameObject		tutorialButton;
	[SerializeField] private GameObject		csButton;
	[SerializeField] private UISlider		sfxSlider;
	[SerializeField] private UISlider		bgmSlider;
	[SerializeField] private UILabel		versionLabel;

	/// <summary>
	/// Indices 0 to 4 are written directly, so each array needs at least five sprites.
	/// </summary>
	[SerializeField] private UISprite[]		sfxLevel;
	[SerializeField] private UISprite[]		bgmLevel;
	
	[SerializeField] private GameObject		resetButton;
	
	#region private variables
	
	private float													sfxVolume;
	private float													bgmVolume;
	
	private TweenPosition											soundButtonTween;
	private bool													showingSoundsetting =	false;
	private GameLanguage											orgLanguage;
	
	/// <summary>
	/// Colour for unselected level sprites; red marks the one band matching the current value.
	/// </summary>
	private Color													brown					= new Color (0.34f,0.21f,0.09f);
	private Color													red						= new Color (0.796875f,0.140625f,0.140625f);
	
	#endregion 
	#region unity monobehavior functions

	private void Update()
	{
		// Escape first dismisses the top popup and only goes back when none is showing.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PopupManager popupManager = Manager.PopupManager;
			if (popupManager.IsShowing)
			{
				popupManager.HideLastPopup();
			}
			else
			{
				Manager.SceneManager.OnClickBack();
			}
		}
	}
	
	private void Start ()
	{
	}
	
	/// <summary>
	/// Handlers are added on every enable and removed on disable, so each button has one subscription.
	/// </summary>
	private void OnEnable () 
	{
		versionLabel.text = Manager.Version;
		// A button without a dispatcher is skipped, and OnDisable skips it the same way.
		UIButtonEventDispatcher resetDispatcher = resetButton.GetComponent<UIButtonEventDispatcher>();
		if (resetDispatcher != null)
		{
			resetDispatcher.ClickHandler += HandleResetButtonClick;
		}
		UIButtonEventDispatcher backDispatcher = backButton.GetComponent<UIButtonEventDispatcher>();
		if (backDispatcher != null)
		{
			backDispatcher.ClickHandler += HandleBackButtonClick;
		}
		UIButtonEventDispatcher tutorialDispatcher = tutorialButton.GetComponent<UIButtonEventDispatcher>();
		if (tutorialDispatcher != null)
		{
			tutorialDispatcher.ClickHandler += HandleTutorialButtonClick;
		}
		UIButtonEventDispatcher csDispatcher = csButton.GetComponent<UIButtonEventDispatcher>();
		if (csDispatcher != null)
		{
			csDispatcher.ClickHandler += HandleCSButtonClick;
		}
		
		// Slider values are refreshed from the profile on each enable, so changes made elsewhere
		// show up.
		ResetUI();
	}
	
	private void OnDisable ()
	{
		UIButtonEventDispatcher resetDispatcher = resetButton.GetComponent<UIButtonEventDispatcher>();
		if (resetDispatcher != null)
		{
			resetDispatcher.ClickHandler -= HandleResetButtonClick;
		}
		UIButtonEventDispatcher backDispatcher = backButton.GetComponent<UIButtonEventDispatcher>();
		if (backDispatcher != null)
		{
			backDispatcher.ClickHandler -= HandleBackButtonClick;
		}
		UIButtonEventDispatcher tutorialDispatcher = tutorialButton.GetComponent<UIButtonEventDispatcher>();
		if (tutorialDispatcher != null)
		{
			tutorialDispatcher.ClickHandler -= HandleTutorialButtonClick;
		}
		UIButtonEventDispatcher csDispatcher = csButton.GetComponent<UIButtonEventDispatcher>();
		if (csDispatcher != null)
		{
			csDispatcher.ClickHandler -= HandleCSButtonClick;
		}
	}
	
	#endregion
	
	#region private functions
	private void ResetUI()
	{
		sfxVolume = Manager.UserProfileManager.SoundEffectVolume;
		
		sfxSlider.sliderValue = sfxVolume;
		
		bgmVolume = Manager.UserProfileManager.BackgroundMusicVolume;
		bgmSlider.sliderValue = bgmVolume;
		
	}
	
	/// <summary>
	/// All sprites are reset to brown, then exactly one band is marked red.
	/// </summary>
	private void OnSFXSliderChange(float stepValue)
	{
		sfxVolume = stepValue;
		for(int i = 0; i < sfxLevel.Length ; i++)
		{
			sfxLevel[i].color = brown;
		}
		
		// Bands run in steps of 0.2: for example 0.5 marks index 2, 0.8 or more marks index 4, and
		// below 0.2 marks index 0.
		if(stepValue >= 0.8)
		{
			sfxLevel[4].color = red;
		}
		else if(stepValue >= 0.6)
		{
			sfxLevel[3].color = red;
		}
		else if(stepValue >= 0.4)
		{
			sfxLevel[2].color = red;
		}
		else if(stepValue >= 0.2)
		{
			sfxLevel[1].color = red;
		}
		else
		{
			sfxLevel[0].color = red;
		}
		
		// The comparison runs before storing, so the warning sound plays at the new volume only
		// when the value changed.
		if (Manager.UserProfileManager.SoundEffectVolume != sfxVolume) 
		{	
			Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Warning, sfxVolume);
 
		}
		
		Manager.UserProfileManager.SoundEffectVolume = sfxVolume;
		Debug.Log("SFX Volume: " + sfxVolume);
		// Audio is reloaded after the profile is updated so the new volume is applied.
		Manager.Audio.ReloadSoundVolume();
		
	}
	
	private void OnBGMSliderChange(float stepValue)
	{	
		bgmVolume = stepValue;
		for(int i = 0; i < bgmLevel.Length ; i++)
		{
			bgmLevel[i].color = brown;
		}
		if(stepValue >= 0.8)
		{
			bgmLevel[4].color = red;
		}
		else if(stepValue >= 0.6)
		{
			bgmLevel[3].color = red;
		}
		else if(stepValue >= 0.4)
		{
			bgmLevel[2].color = red;
		}
		else if(stepValue >= 0.2)
		{
			bgmLevel[1].color = red;
		}
		else
		{
			bgmLevel[0].color = red;
		}
		
		// Music restarts at the new volume only when it differs from the stored value.
		if (Manager.UserProfileManager.BackgroundMusicVolume != bgmVolume)
		{	
			Manager.Audio.SoundControl.PlayBGMWithVolume(bgmVolume);
		}
		
		
		Manager.UserProfileManager.BackgroundMusicVolume = bgmVolume;
		Manager.Audio.ReloadSoundVolume();
	}
	
	private void HandleBackButtonClick(GameObject sender)
	{
		// Volumes are reloaded from the profile before leaving the screen.
		Manager.Audio.ReloadSoundVolume();
		Manager.SceneManager.OnClickBack();
	}
	
	public void HandleResetButtonClick(object sender)
	{
		// Shows the popup configured under "reset"; PressResetMessage receives the answer.
		Manager.PopupManager.ShowPopup(PressResetMessage, Manager.PopupConfig.GetMessageSettingHash("reset"));
	}
	
	private void HandleTutorialButtonClick(GameObject sender)
	{
		// The tutorial runs in PVE mode with the tutorial flag set before the scene loads.
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVE;
		Manager.UserProfileManager.ActiveTutorial = true;
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
	}
	
	private void HandleCSButtonClick(GameObject sender)
	{
		Manager.M2Wrapper.ShowCustomerSupport();
	}

	public void PressResetMessage(PopupResponse response)
	{
		switch (response)
		{
			case PopupResponse.Confirm:
			{
				// Confirm restores the default profile with "Hero1", then reloads the selected
				// profile.
				Manager.UserProfileManager.RestoreDefaultProfile("Hero1");
				Manager.UserProfileManager.GetSelectedProfile().ReloadUserProfile();
				break;
			}

			case PopupResponse.Cancel:
			{
				break;
			}

			case PopupResponse.Close:
			{
				break;
			}
		}
	}
	
	private void SFXdecrease()
	{
		// Steps down by 0.2, e.g. 0.4 becomes 0.2; a result below 0 is dropped and the slider is
		// left unchanged.
		float newValue = sfxSlider.sliderValue - 0.2f;
		Debug.Log("newValue :" + newValue  + "= sliderValue :" +  sfxSlider.sliderValue + " - " + (1 / sfxSlider.numberOfSteps));
		if (newValue >= 0f)
		{
			sfxSlider.sliderValue = newValue;
			OnSFXSliderChange(newValue);
		}
	}
	
	private void SFXincrease()
	{
		// Steps up by 0.2; a result above 1 is dropped, otherwise the slider and level sprites are
		// updated together.
		float newValue = sfxSlider.sliderValue + 0.2f;
		Debug.Log("newValue :" + newValue  + "= sliderValue :" +  sfxSlider.sliderValue + " + " + (1 / sfxSlider.numberOfSteps));
		if (newValue <= 1f)
		{
			sfxSlider.sliderValue = newValue;
			OnSFXSliderChange(newValue);
		}
	}
	
	private void BGMdecrease()
	{
		// Same 0.2 step for music; a result below 0 is ignored.
		float newValue = bgmSlider.sliderValue - 0.2f	;
		if (newValue >= 0f)
		{
			bgmSlider.sliderValue = newValue;
			OnBGMSliderChange(newValue);
		}
	}
	
	private void BGMincrease()
	{
		// A music step up past 1 is ignored; otherwise the slider and OnBGMSliderChange apply it.
		float newValue = bgmSlider.sliderValue + 0.2f	;
		if (newValue <= 1f)
		{
			bgmSlider.sliderValue = newValue;
			OnBGMSliderChange(newValue);
		}

	}
	#endregion

}
