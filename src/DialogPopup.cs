/*
 * Shows a sequence of localized dialog lines with a typewriter effect. SetupUI stores a Hashtable
 * of localization keys indexed by the strings "1", "2" and so on, and FinishShow loads the current
 * entry. Each confirm then either completes the typing in progress or advances to the next line.
 * After the last line it sends Confirm and hides.
 */
using System.Collections;
using UnityEngine;

public class DialogPopup : BasicPopup 
{
	public const string ATTKEY_POPUP_MSG_LIST	= "MessageList";
	public const string ATTKEY_POPUP_ARROW_POINT = "ArrowPoint";
	
	private Hashtable messageHash	= null;
	private uint currentMsgIndex;
	
	[SerializeField] private TypewriterEffectAdv typeEffect;
	[SerializeField] private UISprite arrowPoint;
    [SerializeField] private UISysFontLabel sysMsg = null;
	
	public override PopupType GetPopupType () {
		return PopupType.Dialog;
	}
	
	public void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// Escape acts as a confirm click here, so it also steps through the messages.
			OnClickConfirm(this.gameObject);
		}
	}
	
	/// <summary>
	/// Does not call base.SetupUI, so only the keys handled here take effect, and the position is
	/// parsed with float.Parse in the current culture.
	/// </summary>
	public override void SetupUI(Hashtable pAttributeHash) {
		if (pAttributeHash.ContainsKey(ATTKEY_POPUP_POS)) {
			string[] position = ((string) pAttributeHash[ATTKEY_POPUP_POS]).Split(',');
			if (position.Length == 2) {
				popupTweenerObject.transform.localPosition = new Vector3(float.Parse(position[0]),
																		 float.Parse(position[1]), 
																		 -1);
			}
		}

		if (arrowPoint && pAttributeHash.ContainsKey(ATTKEY_POPUP_ARROW_POINT)) {
			// The value is either the literal "DISABLE" or a number used as the arrow's local x;
			// for example, "120" sets x to 120 and keeps y and z.
			if ((string)pAttributeHash[ATTKEY_POPUP_ARROW_POINT] == "DISABLE") {
				arrowPoint.enabled = false;
			} else {
				arrowPoint.enabled = true;
				Vector3 position = arrowPoint.transform.localPosition;
				position.x = float.Parse((string)pAttributeHash[ATTKEY_POPUP_ARROW_POINT]);
				arrowPoint.transform.localPosition = position;
			}
		}
		
		if (icon) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_ICON)) {
				icon.enabled = true;
				
				// An icon key moves the arrow to a fixed spot and flips it 180 degrees around the
				// y axis.
				arrowPoint.enabled = true;
				arrowPoint.cachedTransform.localPosition = new Vector3(-316.0f, 0.5f, 0.0f);
				arrowPoint.cachedTransform.eulerAngles = new Vector3(0, 180.0f, 0);
				
			}
		}	
		
		// message
		if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG_LIST)) {
			
			messageHash = (Hashtable) pAttributeHash[ATTKEY_POPUP_MSG_LIST];
			// Starts at 1 because the table keys are the 1-based strings that LoadMessage builds
			// from currentMsgIndex.
			currentMsgIndex = 1;
		}

		// A TypewriterEffectAdv is found or added on the message label and then disabled, so
		// typing starts only when LoadMessage enables it.
		typeEffect = message.gameObject.GetComponent<TypewriterEffectAdv>();
		
		if (typeEffect == null) {
			typeEffect = message.gameObject.AddComponent<TypewriterEffectAdv>();
		}
		typeEffect.enabled = false;
	}
	
	public override void FinishShow() {
		base.FinishShow();			
		LoadMessage(currentMsgIndex);
	}
	
	public bool LoadNextMessage() {
		// messageHash.Count is treated as the last index, which assumes keys run from 1 to Count;
		// with 3 messages, a call at index 3 returns false.
		if (currentMsgIndex < messageHash.Count) {
			currentMsgIndex ++;
			LoadMessage(currentMsgIndex);
			return true;
		}
		
		return false;
	}
	
	public bool LoadPrevMessage() {
		if (currentMsgIndex - 1 > 0) {
			currentMsgIndex --;
			LoadMessage(currentMsgIndex);
			return true;
		}
		
		return false;
	}
	
	public void LoadMessage(uint index) {
		if (message && sysMsg.enabled && messageHash.ContainsKey(index.ToString())) {
            // The text goes to sysMsg while the typewriter is enabled on the message object;
            // literal backslash-n pairs in the localized string become real line breaks.
            sysMsg.Text = Localization.instance.Get((string)messageHash[index.ToString()]).Replace("\\n", "\n");
            typeEffect.enabled = true;
		}
	}

	public override void OnClickConfirm(GameObject go) {
		Debug.Log ("OnClickConfirm");
		if (!confirmBtnGO.active || !confirmBtnGO.collider.enabled)
			return;
		
		if (isReady && isShowing) {
			// While typeEffect is enabled, a click only calls ShowAll. Otherwise it advances, and
			// only when no next message exists does it send Confirm and hide.
			if (typeEffect.enabled) {
				typeEffect.ShowAll();
			} 
			else if (!this.LoadNextMessage()) {
				if (responseHandler != null)  {
					responseHandler(PopupResponse.Confirm);
				}
				Manager.PopupManager.HidePopup(showTicket);
			}	
		}
	}
}
