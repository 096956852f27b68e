/*
 * Shows one tutorial step at a time as a character portrait, a dialog box and a Next button, all
 * driven by attributes on the def step definition. Show and Hide skip any animation and call the
 * show and hide end handlers at once; FinishShow turns the screen plane on, and FinishHide turns
 * the panel off and destroys the popup's game object. LoadDialog places the character and dialog
 * box, then always calls dialogBoxMoveEnd, which fills the message, plays the voice clip and
 * reveals Next. NextPressed reports Close and hides the popup when the step names a next section,
 * otherwise reports Confirm and stays open.
 */
using UnityEngine;
using System.Collections;

public class TutorialPopup : BasicPopup
{
		/// <summary>
		/// Local x targets for the portrait; LoadDialog slides it to the show point on the side
		/// named by charDirection.
		/// </summary>
		public const int CHAR_SHOW_LPOINTX = -124;
		public const int CHAR_HIDE_LPOINTX = -650;
		public const int CHAR_SHOW_RPOINTX = 124;
		public const int CHAR_HIDE_RPOINTX = 650;
	
		[SerializeField]private UISprite screenPlane;
		[SerializeField]private UILabel message;
		[SerializeField]private UIButton  nextButton;
		[SerializeField]private UILabel nextButtonLabel;
		[SerializeField]private UISprite charSprite;
		[SerializeField]private TweenPosition dialogBox;
		[SerializeField]private TweenPosition charTween;
	
		private Definition def;
		private TutorialConfiguration config;
		private TutorialType tType;
		private System.Collections.ArrayList tutorialList;
		private int tutorialIndex;
		/// <summary>
		/// Voice clip currently playing, stopped before the next step's clip starts so clips do not
		/// overlap.
		/// </summary>
		private AudioSource playingSfx;
	
		private const string RESOURCE_STAGE_VO_DIR = "Sound/VO/tutorial/";
		
		public TutorialPopup()
        {
        }
		
		public override PopupType GetPopupType()
    	{
			return PopupType.Hints;
    	}
		
		public override void Show()
    	{
			this.GetComponent<UIPanel>().enabled = true;
			// The plane's object is activated here but its sprite stays off until FinishShow.
			screenPlane.enabled = false;
			screenPlane.gameObject.active = true;
			isShowing = true;
			isReady = false;
			
			OnShowAnimationEnd();
    	}
		
		public override void Hide()
		{
			screenPlane.enabled = false;
			isReady = false;
			
			OnHideAnimationEnd();
		}
		
		public override void FinishShow()
		{
			screenPlane.enabled = true;
			base.FinishShow();
		}
		
		public override void FinishHide()
		{
			this.GetComponent<UIPanel>().enabled = false;
			screenPlane.gameObject.active = false;
			
			base.FinishHide();
			
			// Each hide destroys the popup, so showing it again needs a new instance.
			UnityEngine.Object.Destroy(this.gameObject);
		}
		
		private void LoadDialog()
		{
			nextButton.gameObject.active = false;
			nextButtonLabel.text = string.Empty;
			
			message.enabled = false;
				
			if(def.AttributeMap["tutorFace"] != null)
			{
				charSprite.spriteName  = def.GetAttributeValue("tutorFace");
				
				charSprite.MakePixelPerfect();
			}
			
			string charDirection = string.Empty;
			if(def.AttributeMap["charDirection"] != null)
			{
				charDirection = def.GetAttributeValue("charDirection");
			}
			
			// Anything other than exactly "RIGHT", including a missing attribute, takes the left
			// branch, which mirrors the sprite with a -180 degree Y rotation.
			if(charDirection == "RIGHT") 
			{
				charSprite.transform.eulerAngles = new Vector3(0f, 0f, 0f);
				// Tweens only when not already at the show point; from x -650 it slides from
				// (-650, y, z) to (124, y, z), keeping y and z.
				if(charSprite.cachedTransform.localPosition.x != CHAR_SHOW_RPOINTX)
				{
					charTween.from = charSprite.cachedTransform.localPosition;
					charTween.to = new Vector3(CHAR_SHOW_RPOINTX, charSprite.cachedTransform.localPosition.y, charSprite.cachedTransform.localPosition.z);
					charTween.Reset();
					charTween.enabled = true;
				}
			}
			else 
			{
				charSprite.transform.eulerAngles = new Vector3(0f, -180f, 0f);
				if(charSprite.cachedTransform.localPosition.x != CHAR_SHOW_LPOINTX)
				{
					charTween.from = charSprite.cachedTransform.localPosition;
					charTween.to = new Vector3(CHAR_SHOW_LPOINTX, charSprite.cachedTransform.localPosition.y, charSprite.cachedTransform.localPosition.z);
					charTween.Reset();
					charTween.enabled = true;
				}
			}
			
			if(def.AttributeMap["dialogPosition"] != null)
			{
				// Expects "x,y": "0,120" puts the box at (0, 120, 0); float.Parse throws on a
				// non-numeric part, and any other part count leaves the position unchanged.
				string[] position = def.GetAttributeValue("dialogPosition").Split(',');
				if(position.Length == 2)
				{
					dialogBox.cachedTransform.localPosition = new Vector3(float.Parse(position[0]), float.Parse(position[1]), 0);
					
					dialogBoxMoveEnd();
				}
				else
				{
					dialogBoxMoveEnd();
				}
			}
			else
			{
				dialogBoxMoveEnd();
			}
		}
		
		private void dialogBoxMoveEnd()
		{
			if(def.AttributeMap["message"] != null)
			{
				// The localized message is used as a format string whose {0} receives the selected
				// hero's localized name.
				if(def.AttributeMap["messageTag"] != null) // For hero name text.
				{
					string hero = string.Empty;
					string selectHero = Manager.UserProfileManager.GetSelectedHero();
					
					if(selectHero == "Hero1") hero = "txt_Hero01Name";
					if(selectHero == "Hero2") hero = "txt_Hero02Name";
					if(selectHero == "Hero3") hero = "txt_Hero03Name";

					message.text = string.Format(Localization.instance.Get(def.GetAttributeValue("message")), Localization.instance.Get(hero));
				}
				else
				{
					message.text = Localization.instance.Get(def.GetAttributeValue("message"));
				}
				
				message.enabled = true;
			}
			
			if(def.AttributeMap["nextButtonLabel"] != null)
			{
				nextButtonLabel.text = def.GetAttributeValue("nextButtonLabel");
				
				// The voice clip plays only for steps that also have a Next label; load or play
				// failures are logged and the step carries on.
				if(def.AttributeMap["sound"] != null)
				{	
					try {
	        			if(playingSfx != null)
						{
		    				playingSfx.Stop();
						}
						string resourcePath = RESOURCE_STAGE_VO_DIR + def.GetAttributeValue("sound");
						AudioClip clip = (AudioClip)Resources.Load(resourcePath);
						playingSfx = Manager.Audio.Play(clip);
					} 
					catch(System.Exception e){
						
						Debug.LogError("** EXCEPTION " + e.Message);
						Debug.Log("Fail to play SFX");
					}
				}
				// A step without nextButtonLabel leaves Next hidden, as LoadDialog hid it.
				nextButton.gameObject.active = true;
			}
		}
		
		private IEnumerator WaitToActivateButton(float length)
	    {
	        yield return new WaitForSeconds(length);

	        nextButton.gameObject.active = true;
	    }
		
		private void NextPressed()
		{
			// Close plus HidePopup ends this popup; Confirm leaves it open and lets the handler
			// decide what follows.
			if(def.AttributeMap["nextSection"] != null )
			{

				if (responseHandler != null) 
		        	responseHandler(PopupResponse.Close);

			    Manager.PopupManager.HidePopup(this.showTicket);
			}
			else
			{
			
				if (responseHandler != null) 
		        	responseHandler(PopupResponse.Confirm);
			}

		}
	
}
