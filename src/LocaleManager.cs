using UnityEngine;

/// <summary>
/// The device's language, as the store pages want it.
/// </summary>
public static class LocaleManager
{
	/// <summary>
	/// The two-letter language code of the device, "en" when it gives none.
	/// </summary>
	public static string DeviceLocale()
	{
		AndroidJavaObject locale = new AndroidJavaClass("java.util.Locale").CallStatic<AndroidJavaObject>("getDefault");
		string language = locale.Call<string>("getLanguage");
		return string.IsNullOrEmpty(language) ? "en" : language;
	}
}
