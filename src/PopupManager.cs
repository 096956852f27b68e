using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the popups and hides them by the ticket each one gets. A popup is built as its prefab would be: the
/// class named after its type on a new object with a panel, its buttons able to take taps. The caller's table is
/// copied, never changed.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private List<BasicPopup> openPopups = new List<BasicPopup>();
	private List<BasicPopup> hidingPopups = new List<BasicPopup>();
	private Dictionary<BasicPopup, PopupType> popupTypes = new Dictionary<BasicPopup, PopupType>();
	private int lastTicket;

	/// <summary>
	/// True while a popup is open; popups that went with their scene are forgotten.
	/// </summary>
	public bool IsShowing
	{
		get
		{
			openPopups.RemoveAll(p => p == null);
			return openPopups.Count > 0;
		}
	}

	public BasicPopup ShowPopup(PopupType type, BasicPopup.PopupHandler handler, Hashtable attributes)
	{
		Hashtable table = attributes == null ? new Hashtable() : (Hashtable)attributes.Clone();
		table[BasicPopup.ATTKEY_POPUP_TYPE] = type;
		if (handler != null)
		{
			table[BasicPopup.ATTKEY_POPUP_HANDLER] = handler;
		}
		table[BasicPopup.ATTKEY_POPUP_SHOW_TICKET] = ++lastTicket;

		GameObject popupObject = new GameObject(type + "Popup");
		popupObject.AddComponent<UIPanel>();
		BasicPopup popup = (BasicPopup)popupObject.AddComponent(typeof(BasicPopup).Assembly.GetType(type + "Popup"));
		foreach (UIEventListener listener in popupObject.GetComponentsInChildren<UIEventListener>(true))
		{
			if (listener.GetComponent<Collider>() == null)
			{
				listener.gameObject.AddComponent<BoxCollider>();
			}
		}
		popup.SetupPopUp(table);
		openPopups.Add(popup);
		popupTypes[popup] = type;
		popup.Show();
		return popup;
	}

	/// <summary>
	/// The type and handler come from the table; the type may be a PopupType or its name.
	/// </summary>
	public BasicPopup ShowPopup(Hashtable attributes)
	{
		return ShowPopup(attributes[BasicPopup.ATTKEY_POPUP_HANDLER] as BasicPopup.PopupHandler, attributes);
	}

	public BasicPopup ShowPopup(BasicPopup.PopupHandler handler, Hashtable attributes)
	{
		object type = attributes[BasicPopup.ATTKEY_POPUP_TYPE];
		return ShowPopup(type is PopupType ? (PopupType)type : (PopupType)Enum.Parse(typeof(PopupType), (string)type), handler, attributes);
	}

	/// <summary>
	/// Hides the popup that holds the ticket; an unknown ticket, or a popup already hiding, is ignored.
	/// </summary>
	public void HidePopup(int ticket)
	{
		BasicPopup popup = openPopups.Find(p => p != null && p.showTicket == ticket && !hidingPopups.Contains(p));
		if (popup == null)
		{
			return;
		}
		hidingPopups.Add(popup);
		popup.Hide();
		if (popup.SkipAnimation)
		{
			OnPopupHideFinished(popup);
		}
	}

	/// <summary>
	/// Closes the newest popup that is not hiding yet, telling its handler Close first, as the Escape key does.
	/// </summary>
	public void HideLastPopup()
	{
		BasicPopup popup = openPopups.FindLast(p => p != null && !hidingPopups.Contains(p));
		if (popup == null)
		{
			return;
		}
		if (popup.responseHandler != null)
		{
			popup.responseHandler(PopupResponse.Close);
		}
		HidePopup(popup.showTicket);
	}

	/// <summary>
	/// Closes every open popup of the type at once.
	/// </summary>
	public void ForceHidePopup(PopupType type)
	{
		foreach (BasicPopup popup in openPopups.ToArray())
		{
			if (popup != null && popupTypes[popup] == type)
			{
				OnPopupHideFinished(popup);
			}
		}
	}

	public void OnPopupShowFinished(BasicPopup popup)
	{
		popup.FinishShow();
	}

	public void OnPopupHideFinished(BasicPopup popup)
	{
		if (!openPopups.Remove(popup))
		{
			return;
		}
		hidingPopups.Remove(popup);
		popupTypes.Remove(popup);
		popup.FinishHide();
	}
}
