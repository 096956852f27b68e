using System.Collections;

/// <summary>
/// The popup templates of Resources/Config/Dialog.xml, keyed by name: message popups ("YesNo", "OK", "reset",
/// ...) and hint layouts. Each call gives a new table, which the caller may fill further. Values are strings;
/// "PopupType" names a PopupType value.
/// </summary>
public class PopupConfiguration : Configuration
{
	/// <summary>
	/// The attributes that hold texts: localization keys, or text already in the player's language.
	/// </summary>
	private static readonly string[] TEXT_KEYS = new string[] { "Title", "SubTitle", "Message", "ConfirmButtonLabel", "CancelButtonLabel", "ImageText", "BannerText", PausePopup.ATTKEY_POPUP_CONTINUE_BTN_LABLE, PausePopup.ATTKEY_POPUP_RESTART_BTN_LABLE, PausePopup.ATTKEY_POPUP_EXIT_BTN_LABLE };

	public PopupConfiguration() : base(ConfigType.Dialog)
	{
	}

	/// <summary>
	/// A message popup's settings, with its texts in the current language.
	/// </summary>
	public Hashtable GetMessageSettingHash(string key)
	{
		Hashtable settings = GetPopupSettingHash(key);
		foreach (string textKey in TEXT_KEYS)
		{
			if (settings.ContainsKey(textKey))
			{
				settings[textKey] = Localization.instance.Get((string)settings[textKey]);
			}
		}
		return settings;
	}

	/// <summary>
	/// A popup's settings as the file holds them (the hint layouts: tapPoint, arrowPoint, direction,
	/// disableTouch).
	/// </summary>
	public Hashtable GetPopupSettingHash(string key)
	{
		return new Hashtable(GetDefinitionByInternalKey(key).AttributeMap);
	}
}
