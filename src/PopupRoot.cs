/*
 * Only holds an inspector-assigned list of popups and has no behaviour of its own.
 */
using UnityEngine;

public class PopupRoot : MonoBehaviour {
	public BasicPopup[] preloadPopupList;
}
