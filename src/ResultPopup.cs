/*
 * Fills the battle result popup from a setup hash: the title and its colour, a total coin count,
 * picked item icons and a victory effect for result 1, and a victory or defeat background. The OK
 * button and the Escape key both lead to OnClickConfirm. GetShowAnimation slides the popup in from
 * the right.
 */
using UnityEngine;
using System.Collections;
using ex2D;

public class ResultPopup : BasicPopup {
	public const string KEY_BATTLE_RESULT = "BattleResult";
	public const string KEY_RESULT_TITLE = "ResultTitle";
	public const string KEY_AWARD_COIN_NUM = "AwardCoinNum";
	public const string KEY_PICKED_COIN_NUM = "PickedCoinNum";
	public const string KEY_PICKED_ITEM_ICONS = "PickedItemIcons";
	public const string KEY_AWARD_GEM_NUM = "AwardGemNum";
	public const string KEY_PICKED_GEM_NUM = "PickedGemNum";
	/// <summary>
	/// Holds the same "BattleResult" key as KEY_BATTLE_RESULT.
	/// </summary>
	public const string KEY_BATTLE_REULT = "BattleResult";
	public const string KEY_SELECTED_HERO = "SelectedHero";	
	
	[SerializeField]
	private UILabel resultTitleLabel;
	[SerializeField]
	private Color victoryColor;
	[SerializeField]
	private Color failColor;
		
	[SerializeField]
	private UILabel okButtonLabel;
	
	[SerializeField]
	private UILabel[] coinLabels;
	
	[SerializeField]
	private GameObject okButton;
	
	[SerializeField]
	private UIPanel itemPanel;
	[SerializeField]
	private UITable itemTable;
	[SerializeField]
	private ResultItem iconPrefab;	
				
	[SerializeField]
	private tk2dSprite[] bgGroup;
	[SerializeField]
	private tk2dSpriteCollectionData[] bgData;

	[SerializeField]
	private Transform gemsInfo;

	[SerializeField]
	private Transform coinsInfo;
	
	[SerializeField]
	private UISprite victoryEffect;

	private UIPanel[] panalGroup;
	
	private Definition def;
	private Configuration config;
	
	public override PopupType GetPopupType() {
		return PopupType.Result;
	}
	
	void Start () {
	}

	private void OnEnable() {
		UIButtonEventDispatcher okBtnDispatcher = okButton.GetComponent<UIButtonEventDispatcher>();
		if(okBtnDispatcher != null) {
			okBtnDispatcher.ClickHandler += HandleBackButtonClick;
		}
	}
	
	private void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			// Escape is read on key release, on every platform.
			OnClickConfirm(gameObject);
		}
	}
	
	public override void SetupUI(Hashtable pAttributeHash) {
		base.SetupUI(pAttributeHash);
		
		// Set result title label
		if(resultTitleLabel && pAttributeHash.ContainsKey(KEY_RESULT_TITLE)) {
			// Only the exact strings "Victory" and "Fail" change the title. Any other value leaves
			// the label as it was.
			if(((string) pAttributeHash[KEY_RESULT_TITLE]) == "Victory") {
				resultTitleLabel.text = Localization.instance.Get("txt_Victory");
				resultTitleLabel.color = victoryColor;
			} else if(((string) pAttributeHash[KEY_RESULT_TITLE]) == "Fail") {
				resultTitleLabel.text = Localization.instance.Get("txt_Fail");
				resultTitleLabel.color = failColor;
			}
		}

		int coinQTY = 0;
		
		// Set coin number
		if(pAttributeHash.ContainsKey(KEY_AWARD_COIN_NUM)) {
			// Values go through ToString before int.Parse, so either a boxed int or a numeric
			// string works. An award of 120 and a pick of "35" show "155". Missing keys add
			// nothing.
			coinQTY += int.Parse((pAttributeHash[KEY_AWARD_COIN_NUM]).ToString());
		}	
		
		if(pAttributeHash.ContainsKey(KEY_PICKED_COIN_NUM)) {
			coinQTY += int.Parse((pAttributeHash[KEY_PICKED_COIN_NUM]).ToString());
		}
		
		coinLabels[0].text = coinQTY.ToString();
		
		
		
		// Items and the victory effect appear only for result 1, so a plain victory (2) shows
		// neither.
		if(pAttributeHash.ContainsKey(KEY_BATTLE_RESULT) && ((int) pAttributeHash[KEY_BATTLE_RESULT]) == 1) {
		// Picked Items
		if(pAttributeHash.ContainsKey(KEY_PICKED_ITEM_ICONS)) {
			// An empty string still splits into one name, which gives one icon with an empty
			// sprite name.
			string[] iconNames = ((string) pAttributeHash[KEY_PICKED_ITEM_ICONS]).Split(',');
			
			
			for(int i = 0; i < iconNames.Length; ++i) {
				ResultItem icon = ((ResultItem) Instantiate(iconPrefab));
				
				icon.ItemIcon.spriteName = iconNames[i];
				icon.ItemIcon.MakePixelPerfect();
				
				Transform tr = icon.transform;
				tr.parent = itemTable.transform;
				
				icon.gameObject.transform.localPosition = Vector3.zero;
				icon.gameObject.transform.localScale = Vector3.one * 0.4f;
				
				// remove draggable panel
				UIPanel panel = icon.GetComponent<UIPanel>();
				if(panel != null) {
					Destroy(panel);
				}
			}
			
			itemTable.Reposition();
		}
			victoryEffect.enabled = true;
		}

		
		// 1 = victory (S-rank)
		// 2 = victory
		// 3 = defeat
		if( ((int) pAttributeHash[KEY_BATTLE_REULT]) == 1 || ((int) pAttributeHash[KEY_BATTLE_REULT]) == 2 ) {
			bgGroup[0].SwitchCollectionAndSprite(bgData[0], bgGroup[0].GetSpriteIdByName("gra_victory"));
		} else if( ((int) pAttributeHash[KEY_BATTLE_REULT]) == 3 ) {
			bgGroup[0].SwitchCollectionAndSprite(bgData[0], bgGroup[0].GetSpriteIdByName("gra_lose"));
		}
		
		bgGroup[0].ForceBuild();
		
		bgGroup[0].gameObject.SetActive(true);
	}
	
	private void HandleBackButtonClick (GameObject sender) {
		OnClickConfirm(sender);
	}
	
	public override UITweener GetShowAnimation(GameObject pGameObject) {
		if(pGameObject.GetComponent<UITweener>() != null) {
			Radical.RemoveComponent(pGameObject, typeof (UITweener));
		}
		
		
		// The tween is built on popupTweenerObject after any UITweener is removed from the given
		// object. It starts disabled, so the caller chooses when it plays.
		TweenPosition tweenerComponent = popupTweenerObject.AddComponent<TweenPosition>();
		tweenerComponent.enabled = false;
		tweenerComponent.method = UITweener.Method.Linear;
		tweenerComponent.style = UITweener.Style.Once;
		// A curve key of 1.1 at time 0.8 makes the 0.3 s slide from x 1400 to 0 pass its end value
		// before settling.
		tweenerComponent.animationCurve.AddKey(0.8f, 1.1f);
		tweenerComponent.from = new Vector3(1400f, 0f, 0f);
		tweenerComponent.to = Vector3.zero;
		tweenerComponent.duration = 0.3f;
		
		return tweenerComponent;
	}	
}
