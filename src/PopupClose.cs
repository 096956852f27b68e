/*
 * Passes this object to the popup controller's OnClickClose when Onclick is called.
 */
using UnityEngine;

public class PopupClose : MonoBehaviour {
	public BasicPopup popController;

	public void Onclick(){		
		popController.OnClickClose(this.gameObject);
	}
}
