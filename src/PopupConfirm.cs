/*
 * Forwards this object's click to the popup controller's OnClickConfirm.
 */
using UnityEngine;

public class PopupConfirm : MonoBehaviour {
	public BasicPopup popController;
	
	public void OnClick()
	{
		popController.OnClickConfirm(this.gameObject);
		
	}
}
