/*
 * Drives a configurable modal popup. A caller fills a Hashtable keyed by the ATTKEY_ constants and
 * calls SetupPopUp, which stores the response handler and showTicket and lays out the widgets
 * through SetupUI. Show and Hide play a scale tween on popupTweenerObject, or call their end
 * callbacks at once when there is none, and those callbacks report to Manager.PopupManager.
 * FinishShow makes the popup accept clicks, and FinishHide tears it down and destroys the
 * GameObject. Button clicks wired in OnEnable send a PopupResponse to responseHandler and ask
 * PopupManager to hide by showTicket, but only while isReady and isShowing are both true.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class BasicPopup : MonoBehaviour {
	/// <summary>
	/// Keys of the attribute Hashtable. The handler entry must hold a PopupHandler and the
	/// show-ticket entry a boxed int; every other entry read by SetupUI is cast to string and
	/// parsed from there.
	/// </summary>
	public const string ATTKEY_POPUP_TYPE 			= "PopupType";
	public const string ATTKEY_POPUP_SHOW_TICKET 	= "PopupShowTicket";
	public const string ATTKEY_POPUP_HANDLER 		= "PopupHandler";
	public const string ATTKEY_POPUP_POS 			= "PopupPosition";
	public const string ATTKEY_POPUP_ICON			= "PopupIcon";
	public const string ATTKEY_POPUP_ICON_POS		= "PopupIconPosition";

	public const string ATTKEY_POPUP_TITLE		 	= "Title";
	public const string ATTKEY_POPUP_SUBTITLE		= "SubTitle";
	public const string ATTKEY_POPUP_TITLE_POS	 	= "TitlePosition";
	public const string ATTKEY_POPUP_TITLE_SCALE	= "TitleScale";
	public const string ATTKEY_POPUP_TITLE_VISIBLE 	= "TitleVisible";

	public const string ATTKEY_POPUP_MSG		 	= "Message";
	public const string ATTKEY_POPUP_MSG_VISIBLE 	= "MessageVisible";
	public const string ATTKEY_POPUP_MSG_POS	 	= "MessagePosition";
	public const string ATTKEY_POPUP_MSG_SCALE	 	= "MessageScale";
	public const string ATTKEY_POPUP_MSG_WIDTH	 	= "MessageLineWidth";
	public const string ATTKEY_POPUP_MSG_PIVOT	 	= "MessagePivot";

	public const string ATTKEY_POPUP_YES_BTN_LABLE 		= "ConfirmButtonLabel";
	public const string ATTKEY_POPUP_YES_BTN_VISIBLE 	= "ConfirmButtonVisible";
	public const string ATTKEY_POPUP_YES_BTN_POS 		= "ConfirmButtonPosition";
	public const string ATTKEY_POPUP_NO_BTN_LABLE 		= "CancelButtonLabel";
	public const string ATTKEY_POPUP_NO_BTN_VISIBLE 	= "CancelButtonVisible";
	public const string ATTKEY_POPUP_NO_BTN_POS 		= "CancelButtonPosition";

	public const string ATTKEY_POPUP_CLOSE_BTN_VISIBLE 	= "CloseButtonVisible";
	public const string ATTKEY_POPUP_CLOSE_BTN_POS 		= "CloseButtonPosition";

	public const string ATTKEY_POPUP_ESCAPE_HANDLE 		= "EscapeHandle";
	
	//eg. SetupPopUp(ATTKEY_POPUP_HANDLER, OnPopUpResponse(PopupResponse response).
	public delegate void PopupHandler(PopupResponse response);
	
	/// <summary>
	/// Returned by GetPopupType; DialogPopup and DungeonPopup override that method to return a
	/// fixed type instead.
	/// </summary>
	[SerializeField] protected PopupType 	popupType;
	
	/// <summary>
	/// Passed back to PopupManager.HidePopup by the click handlers so the manager can tell which
	/// popup to hide.
	/// </summary>
	public int showTicket;				//set by popup manager.
	public PopupHandler responseHandler;
	/// <summary>
	/// Only the exact value "Cancel" has an effect: Update then routes the Escape key to
	/// OnClickCancel.
	/// </summary>
	protected string escapeHandle;

	protected bool skipAnimation;
	/// <summary>
	/// Clicks act only when isReady and isShowing are both true. Show sets isShowing and clears
	/// isReady, and FinishShow sets isReady, so input is ignored while the show tween plays; Hide
	/// clears isReady, so repeated clicks during the hide tween do nothing.
	/// </summary>
	protected bool isReady;
	protected bool isShowing;
	/// <summary>
	/// Target of the show and hide tweens and of PopupPosition; it must be assigned whenever the
	/// PopupPosition key is given.
	/// </summary>
	[SerializeField] protected GameObject popupTweenerObject = null;
	[SerializeField] protected UISprite background			= null;
	[SerializeField] protected UISprite icon				= null;

	[SerializeField] protected UILabel 	 title				= null;
	[SerializeField] protected UILabel 	 message			= null;
	[SerializeField] protected UILabel   confirmButtonLabel	= null;
	[SerializeField] protected UILabel   cancelButtonLabel	= null;
	[SerializeField] protected GameObject confirmBtnGO	= null;
	[SerializeField] protected GameObject cancelBtnGO	= null;
	[SerializeField] protected GameObject closeBtnGO	= null;

	public bool SkipAnimation {
		get {
			return skipAnimation; 
		}
		set {
			skipAnimation = value; 
		}
	}

	/// <summary>
	/// The public setter lets outside code open or close the click gate directly, apart from the
	/// SetupPopUp, Show and FinishShow sequence.
	/// </summary>
	public bool IsReady {
		get { return isReady; }
		set { isReady = value;}
	}

	public virtual PopupType GetPopupType() {
		return popupType;
	}

	//Show or Hide, By Also Active Control..
	protected virtual void OnEnable() {
		//register evnets..
		if (confirmBtnGO) {
			// Each assigned button gets an NGUI click listener bound to the matching virtual
			// handler, so subclass overrides receive the clicks.
			UIEventListener.Get (confirmBtnGO).onClick += OnClickConfirm;
		}
		if (cancelBtnGO)  {
			UIEventListener.Get (cancelBtnGO).onClick += OnClickCancel;
		}
		if (closeBtnGO)   {
			UIEventListener.Get	(closeBtnGO).onClick  += OnClickClose;
		}
	}

	protected virtual void OnDisable() {
	}
	
	/// <summary>
	/// Escape closes the popup only when escapeHandle is "Cancel", and then it behaves exactly like
	/// a cancel click, including the cancelBtnGO and isReady checks in OnClickCancel.
	/// </summary>
	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (escapeHandle != null) {
				if (escapeHandle == "Cancel") {
					OnClickCancel(gameObject);
				}
			}
		}
	}

	/// <summary>
	/// A null table leaves the popup untouched and not ready. The handler key is optional, but the
	/// show-ticket entry is unboxed unconditionally, so it must be present and hold an int. isReady
	/// is set only after SetupUI finishes; Show clears it again until FinishShow.
	/// </summary>
	public virtual void SetupPopUp(Hashtable pAttributeHash) {
		if (pAttributeHash != null) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_HANDLER)) {
				responseHandler = (PopupHandler)pAttributeHash[ATTKEY_POPUP_HANDLER];
			}
			
			showTicket = (int)(pAttributeHash[ATTKEY_POPUP_SHOW_TICKET]);
			
			SetupUI(pAttributeHash);
			
			isReady = true;
		}
	}
	
	/// <summary>
	/// Position and scale values are "x,y" strings parsed with float.Parse in the invariant culture, for
	/// example "0,120".
	/// Strings that do not split into exactly two parts are ignored, and z is always forced to -1.
	/// </summary>
	public virtual void SetupUI(Hashtable pAttributeHash) {
		// The popup position moves popupTweenerObject rather than this transform.
		if (pAttributeHash.ContainsKey(ATTKEY_POPUP_POS)) {
			string[] position = ((string) pAttributeHash[ATTKEY_POPUP_POS]).Split(',');
			if (position.Length == 2) {
				popupTweenerObject.transform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																		 float.Parse(position[1], CultureInfo.InvariantCulture), 
																		 -1);
			}
		}
		
		// Without PopupIcon the sprite is disabled. With it, the sprite name changes and
		// MakePixelPerfect resizes the sprite to its native size before the optional position is
		// applied; the enabled state is left as it is.
		if (icon) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_ICON)) {
				icon.spriteName = (string)pAttributeHash[ATTKEY_POPUP_ICON];	
				icon.MakePixelPerfect();
				if (pAttributeHash.ContainsKey(ATTKEY_POPUP_ICON_POS)) {
					string[] position = ((string) pAttributeHash[ATTKEY_POPUP_ICON_POS]).Split(',');
					if (position.Length == 2) {
						icon.cachedTransform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
						                                                 float.Parse(position[1], CultureInfo.InvariantCulture), 
						                                                 -1);
					}
				}
			} else {
				icon.enabled = false;
			}
		}	
		
		if (title) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_TITLE_VISIBLE)) {
				
				// bool.Parse accepts only "true" or "false" in any letter case and throws on other
				// text; a missing key means the title is visible.
				title.enabled = bool.Parse( (string)pAttributeHash[ATTKEY_POPUP_TITLE_VISIBLE] );
			} else { title.enabled = true; }
			if (title.enabled) {
				// Position and scale are applied only when a title text is supplied, and a hidden
				// title skips all three.
				if (pAttributeHash.ContainsKey(ATTKEY_POPUP_TITLE)) {
					title.text = (string)pAttributeHash[ATTKEY_POPUP_TITLE];
					
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_TITLE_POS)) {
						string[] position = ((string) pAttributeHash[ATTKEY_POPUP_TITLE_POS]).Split(',');
						if (position.Length == 2) {
							title.cachedTransform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																			  float.Parse(position[1], CultureInfo.InvariantCulture), 
																			  -1);
						}
					}
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_TITLE_SCALE)) {
						string[] position = ((string) pAttributeHash[ATTKEY_POPUP_TITLE_SCALE]).Split(',');
						if (position.Length == 2) {
							title.cachedTransform.localScale = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																		   float.Parse(position[1], CultureInfo.InvariantCulture), 
																		   -1);
						}
					}
				}
			}
			
		}

		if (message) {

			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG_VISIBLE)) {
				// Same visibility rule as the title: a missing key shows the message, and text,
				// position, scale, width and pivot apply only when a message text is given.
				message.enabled = bool.Parse( (string)pAttributeHash[ATTKEY_POPUP_MSG_VISIBLE] );
			} else { message.enabled = true; }
			if (message.enabled) {
				if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG)) {
					message.text = (string)pAttributeHash[ATTKEY_POPUP_MSG];
				
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG_POS)) {
						string[] position = ((string) pAttributeHash[ATTKEY_POPUP_MSG_POS]).Split(',');
						if (position.Length == 2) {
							message.cachedTransform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																		   float.Parse(position[1], CultureInfo.InvariantCulture), 
																		   -1);
						}
					}
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG_SCALE)) {
						string[] position = ((string) pAttributeHash[ATTKEY_POPUP_MSG_SCALE]).Split(',');
						if (position.Length == 2) {
							message.cachedTransform.localScale = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																	    float.Parse(position[1], CultureInfo.InvariantCulture), 
																	    -1);
						}
					}
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG_WIDTH)) {
						// Parsed with int.Parse in the current culture and assigned to the label's
						// lineWidth.
						int width = int.Parse((string)pAttributeHash[ATTKEY_POPUP_MSG_WIDTH]);
						message.lineWidth = width;
					}
					
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_MSG_PIVOT)) {
						// The pivot name is matched case-insensitively against UIWidget.Pivot
						// members, so "topleft" gives TopLeft; an unknown name throws.
						UIWidget.Pivot pivot = (UIWidget.Pivot)System.Enum.Parse (typeof (UIWidget.Pivot), (string)pAttributeHash[ATTKEY_POPUP_MSG_PIVOT], true);
						message.pivot = pivot;
					}
				}
			}

		}	
			
		if (confirmBtnGO) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_YES_BTN_VISIBLE)) {
				bool visible = bool.Parse( (string)pAttributeHash[ATTKEY_POPUP_YES_BTN_VISIBLE]);
				// SetActiveRecursively switches the whole button hierarchy on or off, and a
				// missing key shows the button.
				confirmBtnGO.SetActiveRecursively(visible);
			} else {
				confirmBtnGO.SetActiveRecursively(true);
			}
			
			// The label and position are applied only if the button ended up active, as read back
			// through the legacy active property.
			if (confirmBtnGO.gameObject.active){
				if (confirmButtonLabel)  {
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_YES_BTN_LABLE)) {
						confirmButtonLabel.text = (string)pAttributeHash[ATTKEY_POPUP_YES_BTN_LABLE];
					}
				}
				if (pAttributeHash.ContainsKey(ATTKEY_POPUP_YES_BTN_POS)) {
					string[] position = ((string) pAttributeHash[ATTKEY_POPUP_YES_BTN_POS]).Split(',');
					if (position.Length == 2) {
						confirmBtnGO.transform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																		   float.Parse(position[1], CultureInfo.InvariantCulture), 
																		   -1);
					}
				}
			}
		}
					
		// Same pattern as the confirm button: default visible, then label and position only while
		// active.
		if (cancelBtnGO) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_NO_BTN_VISIBLE)) {
				bool visible = bool.Parse( (string)pAttributeHash[ATTKEY_POPUP_NO_BTN_VISIBLE]);
				cancelBtnGO.SetActiveRecursively(visible);
			} else {
				cancelBtnGO.SetActiveRecursively(true);
			}
			if (cancelBtnGO.gameObject.active){
				if (cancelButtonLabel)  {
					if (pAttributeHash.ContainsKey(ATTKEY_POPUP_NO_BTN_LABLE)) {
						cancelButtonLabel.text =(string)pAttributeHash[ATTKEY_POPUP_NO_BTN_LABLE];
					}
				}
				if (pAttributeHash.ContainsKey(ATTKEY_POPUP_NO_BTN_POS)) {
					string[] position = ((string) pAttributeHash[ATTKEY_POPUP_NO_BTN_POS]).Split(',');
					if (position.Length == 2) {
						cancelBtnGO.transform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																		  float.Parse(position[1], CultureInfo.InvariantCulture), 
																		  -1);
					}
				}
			}
		}
						
		if (closeBtnGO) {
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_CLOSE_BTN_VISIBLE)) {
				bool visible = bool.Parse( (string)pAttributeHash[ATTKEY_POPUP_CLOSE_BTN_VISIBLE]);
				closeBtnGO.SetActiveRecursively(visible);
			} else {
				closeBtnGO.SetActiveRecursively(true);
			}
			
			if (closeBtnGO.gameObject.active) {
				if (pAttributeHash.ContainsKey(ATTKEY_POPUP_CLOSE_BTN_POS)) {
					string[] position = ((string) pAttributeHash[ATTKEY_POPUP_CLOSE_BTN_POS]).Split(',');
					if (position.Length == 2) {
						closeBtnGO.transform.localPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture),
																		 float.Parse(position[1], CultureInfo.InvariantCulture), 
																		 -1);
					}
				}
			}
			
			// EscapeHandle is read only inside the closeBtnGO block, so a popup without a close
			// button never gets Escape handling from Update.
			if (pAttributeHash.ContainsKey(ATTKEY_POPUP_ESCAPE_HANDLE)) {
				escapeHandle = (string)pAttributeHash[ATTKEY_POPUP_ESCAPE_HANDLE];
			}
		}
	}	
	
	public virtual void Show() {
		// Enables the UIPanel and the background, then plays a newly built show tween. The tween
		// calls OnShowAnimationEnd on this GameObject by name through NGUI's eventReceiver and
		// callWhenFinished. Reset rewinds it before it is enabled, so it always starts from its
		// from value.
		GetComponent<UIPanel>().enabled = true;
		if (background) {
			background.enabled = true;
			background.gameObject.active = true;
		}

		isShowing = true;
		isReady = false;

		if (popupTweenerObject) {
			UITweener tween = GetShowAnimation(popupTweenerObject);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "OnShowAnimationEnd";
			tween.Reset();
			tween.enabled = true;
		} else {
			OnShowAnimationEnd();
		}
	}
	
	public virtual void Hide() {
		if (background) {
			// Only the background sprite is turned off here; the panel stays enabled until
			// FinishHide, so the hide tween remains visible.
			background.enabled = false;
		}

		isReady = false;

		if (popupTweenerObject) {
			UITweener tween = GetHideAnimation(popupTweenerObject);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "OnHideAnimationEnd";
			tween.Reset();
			tween.enabled = true;
		} else {
			OnHideAnimationEnd();
		}
	}
	
	/// <summary>
	/// Both end callbacks only notify PopupManager; the popup's own state changes in FinishShow and
	/// FinishHide.
	/// </summary>
	public virtual void OnShowAnimationEnd() {
		Manager.PopupManager.OnPopupShowFinished(this);
	}
	
	public virtual void OnHideAnimationEnd() {
		Manager.PopupManager.OnPopupHideFinished(this);
	}
	
	public virtual void FinishShow() {
		if (background) {
			background.enabled = true;
		}
		// From here on, clicks are accepted, and the handler is told the popup is fully shown.
		isReady = true;
					
		if (responseHandler != null)  {
			responseHandler(PopupResponse.FinishShow);
		}
	}

	/// <summary>
	/// Turns off the panel and background, clears isShowing and notifies the handler before calling
	/// Destroy. The handler therefore runs while the popup still exists, and the instance must not
	/// be reused afterwards.
	/// </summary>
	public virtual void FinishHide() {
		if (GetComponent<UIPanel>()) {
			GetComponent<UIPanel>().enabled = false;
		}
		
		if (background) {
			background.gameObject.active = false;
		}

		isShowing = false;
		
		if (responseHandler != null) {
			responseHandler(PopupResponse.FinishHide);
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Ignores the click while the button is inactive, its collider is disabled, or the popup is
	/// not both ready and showing. The handler receives Confirm before the hide request is made.
	/// </summary>
	public virtual void OnClickConfirm(GameObject go) {
		if (!confirmBtnGO.active || !confirmBtnGO.collider.enabled)
			return;
		
		if (isReady && isShowing) {
			if (responseHandler != null)  {
				responseHandler(PopupResponse.Confirm);
			}
			Manager.PopupManager.HidePopup(showTicket);
		}
	}
	
	public virtual void OnClickCancel(GameObject go) {
		// Unlike confirm and close, this check tolerates an unassigned cancelBtnGO, which matters
		// because Update can call this method from the Escape key.
		if (!cancelBtnGO || !cancelBtnGO.active || !cancelBtnGO.collider.enabled)
			return;
		
		if (isReady && isShowing)  {
			if (responseHandler != null) {
				responseHandler(PopupResponse.Cancel);
			}
			
			Manager.PopupManager.HidePopup(showTicket);
		}
	}
	
	public virtual void OnClickClose(GameObject go) {
		if (!closeBtnGO.active || !closeBtnGO.collider.enabled)
			return;
		
		if (isReady && isShowing) {
			if (responseHandler != null) {
				responseHandler(PopupResponse.Close);
			}
			
			Manager.PopupManager.HidePopup(showTicket);
		}
	}
	
	public virtual UITweener GetShowAnimation(GameObject pGameObject) {
		
		// Removes any existing UITweener from pGameObject, then adds a new TweenScale to
		// popupTweenerObject; Show and Hide pass that same object, so only one tween exists at a
		// time.
		if (pGameObject.GetComponent<UITweener>() != null) {
			Radical.RemoveComponent(pGameObject, typeof(UITweener));
		}
		
		TweenScale tweenScale = popupTweenerObject.AddComponent<TweenScale>();
		tweenScale.enabled = false;
		tweenScale.method = UITweener.Method.Linear;
		tweenScale.style = UITweener.Style.Once;
		// The tween grows from 1% to full size once over 0.3 s. The extra curve key at time 0.8
		// with value 1.10 overshoots to about 1.1 (1.10 × 0.99 + 0.01 ≈ 1.099) before settling at
		// 1.
		tweenScale.animationCurve.AddKey(0.8f, 1.10f);
		tweenScale.from = Vector3.one * 0.01f;
		tweenScale.to = Vector3.one;
		tweenScale.duration = 0.3f;
		
		return tweenScale;
	}
	
	
	public virtual UITweener GetHideAnimation(GameObject pGameObject) {
		
		if (pGameObject.GetComponent<UITweener>() != null) {
			Radical.RemoveComponent(pGameObject, typeof(UITweener));
		}
		
		TweenScale tweenScale = popupTweenerObject.AddComponent<TweenScale>();
		tweenScale.enabled = false;
		tweenScale.method = UITweener.Method.Linear;
		tweenScale.style = UITweener.Style.Once;
		// Mirror of the show tween, shrinking from full size to 1% over 0.3 s. The key at time 0.2
		// with value -0.10 first pushes the scale to about 1.1 (1 + 0.10 × 0.99) before it
		// shrinks.
		tweenScale.animationCurve.AddKey(0.2f, -0.10f);
		tweenScale.from = Vector3.one;
		tweenScale.to = Vector3.one * 0.01f;
		tweenScale.duration = 0.3f;
		
		return tweenScale;
	}
}
