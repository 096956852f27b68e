/// <summary>
/// The game's door to the Facebook plug-in: whether the player is signed in, the sign-in with the permissions the
/// game needs (its result comes through FacebookManager's events), the signed-in user's name and friends, and the
/// invitation of friends.
/// </summary>
public class FacebookWrapper
{
	public bool IsSessionValid()
	{
		return FacebookManager.IsSessionValid();
	}

	/// <summary>
	/// The signed-in user's name, or null.
	/// </summary>
	public string UserName
	{
		get { return FacebookManager.UserName(); }
	}

	/// <summary>
	/// Asks for the user's friends; the answer (a list of tables with uid, name and pic_square) comes to completion.
	/// </summary>
	public void RequestFriends(System.Action<object> completion)
	{
		FacebookManager.RequestFriends(completion);
	}

	public void LoginWithRequestedPermissions(string[] permissions)
	{
		FacebookManager.LoginWithRequestedPermissions(permissions);
	}

	public void PostAppRequest()
	{
		FacebookManager.ShowAppRequestDialog();
	}
}
