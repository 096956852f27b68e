// Stand-in for the Facebook plug-in (its FacebookManager events and its session, login and dialog calls): no Facebook
// is reached, so no session is open (sessionAnswer, which only a test replaces) and every login fails through
// loginFailedEvent.
using UnityEngine;

public static class FacebookManager
{
	public static event System.Action loginSucceededEvent;
	public static event System.Action<string> loginFailedEvent;

	public static System.Func<bool> sessionAnswer = () => false;

	public static bool IsSessionValid()
	{
		return sessionAnswer();
	}

	public static void LoginWithRequestedPermissions(string[] permissions)
	{
		Debug.Log("[Facebook] login for " + string.Join(",", permissions));
		if (loginFailedEvent != null)
		{
			loginFailedEvent("Facebook cannot be reached");
		}
	}

	public static void ShowAppRequestDialog()
	{
		Debug.Log("[Facebook] app request dialog");
	}
}
