/// <summary>
/// The game's door to the Facebook plug-in: whether the player is signed in, the sign-in with the permissions the
/// game needs (its result comes through FacebookManager's events), and the invitation of friends.
/// </summary>
public class FacebookWrapper
{
	public bool IsSessionValid()
	{
		return FacebookManager.IsSessionValid();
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
