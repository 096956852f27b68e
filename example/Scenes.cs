// The engine's part of the scenes: one line a scene, saying which components its root objects carry. The fields
// that the scene data would fill are filled by the engine stand-in with child objects named after them.
using UnityEngine;

public static class Scenes
{
	public const string First = "Title";

	public static void Register()
	{
		Engine.scenes["Title"] = () => Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue");
		Engine.scenes["Loading"] = () => new GameObject("Loading", typeof(Loading));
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
}
