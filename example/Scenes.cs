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
		Engine.scenes["Map"] = () => { new GameObject("Map", typeof(MapPanel)); DungeonIcons(); };
		Engine.data[typeof(MapPanel)] = c => { Prefab(((MapPanel)c).pointPrefabs, typeof(UISprite), typeof(UIEnhancedImageButton), typeof(BoxCollider)); Prefab(((MapPanel)c).linePrefabs, typeof(UISprite)); };
		Engine.data[typeof(DailyRewardPopup)] = c => Cells(c, "dailyRewardContentList", DailyRewardManager.GIFT_DAYS);
		Engine.scenes["SelectionMenu"] = () => { Button("Back", Manager.SceneManager.gameObject, "OnClickBack"); Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue"); };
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

	/// <summary>An array field of the scene's data filled with cells: children carrying the element's component.</summary>
	private static void Cells(Component owner, string field, int count)
	{
		FieldInfo info = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		System.Type type = info.FieldType.GetElementType();
		System.Array cells = System.Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			GameObject cell = new GameObject(type.Name + (i + 1));
			cell.transform.parent = owner.transform;
			cells.SetValue(cell.AddComponent(type), i);
		}
		info.SetValue(owner, cells);
	}

	/// <summary>The dungeon icons beside the map, set up as the dungeon choice would set them: each one selected, so a
	/// locked one takes a tap.</summary>
	private static void DungeonIcons()
	{
		for (int id = 1; id <= Manager.DungeonConfig.GetTotalDungeons(); id++)
		{
			DungeonIcon icon = new GameObject("Dungeon" + id, typeof(UIImageButton), typeof(BoxCollider)).AddComponent<DungeonIcon>();
			icon.setupIcon(Manager.DungeonConfig.getDungeonSetting(id), id - 1);
			icon.ChangeIcon(true, false);
		}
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
