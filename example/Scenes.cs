// The engine's part of the scenes: one line a scene, saying which components its root objects carry. The fields
// that the scene data would fill are filled by the engine stand-in with child objects named after them.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string First = "Title";

	public static void Register()
	{
		Engine.scenes["Title"] = () => Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue");
		Engine.scenes["Loading"] = () => new GameObject("Loading", typeof(Loading));
		Engine.scenes["Lobby"] = () => LobbyScene(new GameObject("Lobby", typeof(Lobby), typeof(EnergyBar)).GetComponent<Lobby>());
	}

	/// <summary>A button as NGUI's UIButtonMessage makes one: a tap sends the function to the target.</summary>
	private static GameObject Button(string name, GameObject target, string function)
	{
		GameObject go = new GameObject(name);
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}

	/// <summary>The lobby's data beyond the scene-data rule: the friend list's item prefab, whose join button colors its
	/// background, and the invite button, which points at the lobby.</summary>
	private static void LobbyScene(Lobby lobby)
	{
		GameObject item = (GameObject)Field(lobby.FriendList, "friendListItemObject").GetValue(lobby.FriendList);
		Prefab(item, typeof(FriendListItem));
		item.GetComponentsInChildren<UIButton>(true)[0].gameObject.AddComponent<UISprite>();
		InviteFriendButton invite = new GameObject("inviteFriendButton").AddComponent<InviteFriendButton>();
		FieldInfo link = Field(invite, "lobby");
		GameObject made = ((Component)link.GetValue(invite)).gameObject;
		made.SetActive(false);
		Object.Destroy(made);
		link.SetValue(invite, lobby);
	}

	/// <summary>A prefab the scene's data points to, with its components, kept out of the scene as an asset is: under an
	/// inactive holder.</summary>
	private static void Prefab(GameObject prefab, params System.Type[] components)
	{
		GameObject assets = new GameObject("Assets");
		assets.SetActive(false);
		assets.transform.parent = prefab.transform.parent;
		prefab.transform.parent = assets.transform;
		foreach (System.Type type in components) prefab.AddComponent(type);
	}

	private static FieldInfo Field(Component owner, string field)
	{
		return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
