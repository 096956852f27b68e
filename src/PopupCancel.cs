/*
 * Forwards this object's click to the popup controller's OnClickClose.
 */
using UnityEngine;

public class PopupCancel : MonoBehaviour {
	public BasicPopup popController;

	public void OnClick(){			
		popController.OnClickClose(this.gameObject);
		
	}

}
