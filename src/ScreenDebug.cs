using System.Collections.Generic;

/// <summary>
/// Debug texts by their writer, for an on-screen overlay.
/// </summary>
public static class ScreenDebug
{
	public static Dictionary<string, string> screenMessage = new Dictionary<string, string>();
}
