/*
 * Drives the upgrade screen. Start shows the stage number in PVE and hides the stage label
 * otherwise, then sets up the reward button. Each frame it polls credits while no popup is open,
 * and Escape closes the top popup or goes back. OnEnable subscribes the button handlers and
 * OnDisable removes them. Continue and back forward to the scene manager. The reward button shows
 * only while a daily reward is available.
 */
using UnityEngine;

public class UpgradePanel : MonoBehaviour {
	
	[SerializeField]
	private UIButtonEventDispatcher continueButton;

	[SerializeField]
	private UIButtonEventDispatcher backButton;

	[SerializeField]
	private UIButtonEventDispatcher rewardButton;	

	[SerializeField]
	private UILabel stageLabel;

	// Use this for initialization
	void Start () {
		string nameKey = Manager.DungeonConfig.getDungeonSetting
		(Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon).
			GetAttributeValue("nameKey");
		
		int stageLevel = Manager.DungeonConfig.GetStageLevel(Manager.UserProfileManager.GetSelectedProfile().CurrentDungeon, 
		                                                     Manager.UserProfileManager.GetSelectedProfile().CurrentStage);

		if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE) {
			stageLabel.text = Localization.instance.Get("txt_StageNum")
					+ " " + stageLevel;
		}
		else {
			stageLabel.enabled = false;
		}

		RefreshRewardButton();
	}
	
	// Update is called once per frame
	void Update () {
		// update the information in userprofileManager
		if(!Manager.PopupManager.IsShowing) {
			// Credits are requested every frame while no popup is showing.
			Manager.M2Wrapper.GetCredits();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			PopupManager popupManager = Manager.PopupManager;
			// Escape first dismisses an open popup and only leaves the screen when none is
			// showing.
			if(popupManager.IsShowing ) {
				popupManager.HideLastPopup();
			}
			else {
				Manager.SceneManager.OnClickBack();
			}
		}
	}

	private void OnEnable()
	{
		continueButton.ReleaseHandler += OnClickContinue;
		backButton.ReleaseHandler += OnClickBack;
		// The reward button is optional and is null-checked everywhere, while continue and back
		// must be assigned.
		if(rewardButton != null)
		{
			rewardButton.ClickHandler += HandleRewardButtonClick;
		}
	}
	
	private void OnDisable()
	{
		continueButton.ReleaseHandler -= OnClickContinue;
		backButton.ReleaseHandler -= OnClickBack;
		if(rewardButton != null)
		{
			rewardButton.ClickHandler -= HandleRewardButtonClick;
		}
	}

	public void OnClickContinue(GameObject sender) {
		Manager.SceneManager.OnClickContinue();
	}
	
	public void OnClickBack(GameObject sender) {
		Manager.SceneManager.OnClickBack();
	}

	private void HandleRewardButtonClick(GameObject sender)
	{
		Manager.DailyRewardManager.ShowDailyRewardPopup();
		// Hides the button right after opening the popup, without checking again.
		rewardButton.gameObject.SetActiveRecursively(false);
	}

	void OnApplicationPause(bool pause)
	{
		// Unity calls this on both pause and resume, and either way the reward state is checked
		// again.
		RefreshRewardButton();
	}
	
	private void RefreshRewardButton()
	{
		if(rewardButton == null)
		{
			return;
		}
		bool hasReward = Manager.DailyRewardManager.HasDailyReward();
		rewardButton.gameObject.SetActiveRecursively(hasReward);
		TweenRotation tWeenRotation = rewardButton.GetComponent<TweenRotation>();
		if(tWeenRotation!=null)
		{
			tWeenRotation.enabled = false;
			tWeenRotation.Reset();
			tWeenRotation.enabled = hasReward;
		}
		TweenAlpha tWeenAlpha = rewardButton.GetComponentInChildren<TweenAlpha>();
		if(tWeenAlpha!=null)
		{
			tWeenAlpha.enabled = false;
			tWeenAlpha.Reset();
			tWeenAlpha.enabled = hasReward;
		}
	}
}
