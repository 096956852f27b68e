/*
 * Wires one button per available language. On enable, each button gets the font and label for its
 * language index, and the marker bar moves to the current language. A click on a different
 * language saves it, switches the localization language and reloads the Option scene.
 */
using UnityEngine;
using ex2D;

public class LanguageButtonControl : MonoBehaviour {
	
	[SerializeField]
	private UIButtonEventDispatcher[] langButtonDispatchers;
	
	[SerializeField]
	private UISprite currentLangBar;

	private void OnEnable() {
		
		// A handler left from an earlier enable is removed here, so the loop below adds each
		// dispatcher's handler once.
		foreach(UIButtonEventDispatcher dispatcher in langButtonDispatchers) {
			dispatcher.ClickHandler -= HandleLanguageButtonClick;	
		}
		
		// Button index i stands for both languages[i] and GameLanguage value i, so the button
		// order must match that enum.
		for(int i = 0; i < langButtonDispatchers.Length; ++i) {
			if(i < Localization.instance.languages.Length) {
				langButtonDispatchers[i].ClickHandler += HandleLanguageButtonClick;
				
				UILabel label = langButtonDispatchers[i].GetComponentInChildren<UILabel>();
				if(label != null) {
					GameObject go = Resources.Load(Localization.instance.Get("ThorTxt_Small_en", i)) as GameObject;
					if(go != null) {
						label.font = go.GetComponent<UIFont>();
					}
					label.text = Localization.instance.Get("txt_Eng", i);
				}
				
				if(Manager.UserProfileManager.CurrentLanguage == (GameLanguage) i) {
					currentLangBar.cachedTransform.localPosition = langButtonDispatchers[i].transform.localPosition;
				}
			} else {
				// Buttons beyond the language count are switched off with their children. For
				// example, four buttons and three languages hide the fourth.
				langButtonDispatchers[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	private void HandleLanguageButtonClick (GameObject sender) {
		for(int i = 0; i < langButtonDispatchers.Length; ++i) {
			if(sender == langButtonDispatchers[i].gameObject) {
				if(Manager.UserProfileManager.CurrentLanguage != (GameLanguage) i) {
					OnSelectedLanguage(i);	
				}
				return;
			}
		}
	}
	
	private void OnSelectedLanguage(int langIndex) {
		Manager.UserProfileManager.CurrentLanguage = (GameLanguage) langIndex;
		
		// Localization takes the enum member's name as its language string.
		Localization.instance.currentLanguage = System.Enum.GetName(typeof(GameLanguage), Manager.UserProfileManager.CurrentLanguage);
		
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.Option);
	}
}
