// Stand-in for the Facebook plug-in (its FacebookManager events and its session, login, friends and dialog calls): no
// Facebook is reached; the phone's account comes from settings. FACEBOOK_USER names the user signed in: while it is set
// the session is valid and a login succeeds through loginSucceededEvent, else no session is open and a login fails
// through loginFailedEvent. FACEBOOK_FRIENDS lists the user's friends' names, comma-separated, which the friends
// request answers a frame later. On the start program's second phone the settings end in "_2".
using System;
using System.Collections;
using UnityEngine;

public static class FacebookManager
{
	public static event System.Action loginSucceededEvent;
	public static event System.Action<string> loginFailedEvent;

	/// <summary>The signed-in user's name, or null.</summary>
	public static string UserName()
	{
		string user = Engine.Setting("FACEBOOK_USER");
		return string.IsNullOrEmpty(user) ? null : user;
	}

	public static bool IsSessionValid()
	{
		return UserName() != null;
	}

	public static void LoginWithRequestedPermissions(string[] permissions)
	{
		Debug.Log("[Facebook] login for " + string.Join(",", permissions));
		if (IsSessionValid())
		{
			if (loginSucceededEvent != null)
			{
				loginSucceededEvent();
			}
		}
		else if (loginFailedEvent != null)
		{
			loginFailedEvent("Facebook cannot be reached");
		}
	}

	/// <summary>Asks for the user's friends: the answer, as the plug-in parses it, is a list of tables, each with a uid
	/// (a number), the name and an empty picture address.</summary>
	public static void RequestFriends(System.Action<object> completion)
	{
		ArrayList friends = new ArrayList();
		foreach (string name in (Engine.Setting("FACEBOOK_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			Hashtable friend = new Hashtable();
			friend["uid"] = (double)(friends.Count + 1);
			friend["name"] = name;
			friend["pic_square"] = string.Empty;
			friends.Add(friend);
		}
		Debug.Log("[Facebook] friends: " + friends.Count);
		Engine.fromNative.Add(() => completion(friends));
	}

	public static void ShowAppRequestDialog()
	{
		Debug.Log("[Facebook] app request dialog");
	}
}
