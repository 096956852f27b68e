/*
 * Runs an optional countdown. Setup reads the seconds, FinishShow starts an iTween tween, and the
 * tween's end hides the popup so that FinishHide reports Timesup.
 */
using UnityEngine;

public class LobbyPopup : BasicPopup {
	private const float COUNT_DOWN_LIMIT = 60.0f;
	
	private Definition def;
	private Configuration config;
	
	[SerializeField]
	protected UILabel countDownMessage;
	
	private float countDownLimit = 0;
	
	private bool isCompleteCountDown = false;
	
	public delegate void TimesUpHandler();
	public TimesUpHandler timesupHandler;
	
	public override void SetupUI(System.Collections.Hashtable pAttributeHash) {
		base.SetupUI(pAttributeHash);
		// A missing key yields null, so the ?? gives "0" and no countdown runs. A non-numeric
		// string makes float.Parse throw.
		countDownLimit = float.Parse((string)pAttributeHash["CountDownSecond"] ?? "0");
	}
	
	public override void FinishShow() {
		base.FinishShow();
		
		// The countdown runs only for a popup given a "CountDownSecond" above 0.
		if(countDownLimit > 0) {
			// iTween calls UpdateCountDown and CompleteCountDown by name on this object, so those
			// method names must stay as they are.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", countDownLimit, "time", countDownLimit, 
			                                       "easetype", iTween.EaseType.linear, "onupdate", "UpdateCountDown", "oncomplete", "CompleteCountDown"));
		}
	}
	
	public override void FinishHide() {
		base.FinishHide();
		
		if(isCompleteCountDown && responseHandler != null) {
			responseHandler(PopupResponse.Timesup);
		}
	}
	
	private void UpdateCountDown(float value) {
		// Shows 60 minus the elapsed seconds, floored at 0 and rounded. After 12.4 s it reads
		// "48".
		countDownMessage.text = System.Math.Max(0, COUNT_DOWN_LIMIT - value).ToString("0");
	}
	
	public void CompleteCountDown() {
		Hide();
		
		isCompleteCountDown = true;
	}
}
