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
		Engine.data[typeof(MapPanel)] = c => MapPrefabs((MapPanel)c);
		Engine.data[typeof(DailyRewardPopup)] = c => Set(c, "dailyRewardContentList", Cells(c, typeof(DailyRewardContent), DailyRewardManager.GIFT_DAYS));
		Engine.scenes["SelectionMenu"] = () => { new GameObject("InfoPanel", typeof(InfoPanel)); Button("Back", Manager.SceneManager.gameObject, "OnClickBack"); Button("Continue", Manager.SceneManager.gameObject, "OnClickContinue"); };
		Engine.data[typeof(InfoPanel)] = c => InfoPanelData((InfoPanel)c);
		Resources.prefabs["Prefabs/Creatures/Enemies/Units"] = key => Prefab(null, key, typeof(SkeletonAnimation), typeof(PlayMakerFSM), typeof(Character), "HUD");
	}

	/// <summary>Sets a field of the scene's data, public or not.</summary>
	private static void Set(Component owner, string field, object value)
	{
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}

	/// <summary>A prefab: an object with its components (and named children), kept out of the scene as an asset is,
	/// under an inactive holder.</summary>
	private static GameObject Prefab(Transform parent, string name, params object[] parts)
	{
		GameObject assets = Child(parent, "Assets");
		assets.SetActive(false);
		GameObject prefab = Child(assets.transform, name);
		foreach (object part in parts)
		{
			if (part is string child) Child(prefab.transform, child);
			else prefab.AddComponent((System.Type)part);
		}
		return prefab;
	}

	private static GameObject Child(Transform parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	/// <summary>Children of the owner, each carrying the component, as the cells of a list.</summary>
	private static System.Array Cells(Component owner, System.Type type, int count)
	{
		System.Array cells = System.Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			cells.SetValue(Child(owner.transform, type.Name + (i + 1)).AddComponent(type), i);
		}
		return cells;
	}

	private static void MapPrefabs(MapPanel map)
	{
		map.pointPrefabs = Prefab(map.transform, "pointPrefabs", typeof(UISprite), typeof(UIEnhancedImageButton), typeof(BoxCollider));
		map.linePrefabs = Prefab(map.transform, "linePrefabs", typeof(UISprite));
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

	/// <summary>The info panel starts hidden to the right and slides on its own object; its enemy slots are named as
	/// the levels' DisplayEnemy entries.</summary>
	private static void InfoPanelData(InfoPanel panel)
	{
		TweenPosition tween = panel.gameObject.AddComponent<TweenPosition>();
		tween.enabled = false;
		Set(panel, "panelTween", tween);
		panel.transform.localPosition = new Vector3(400f, 0f, 0f);
		Set(panel, "hideInfoPos", panel.transform.localPosition);
		Transform slots = Child(panel.transform, "enemyPosTrans").transform;
		Set(panel, "enemyPosTrans", slots);
		Child(slots, "1");
		Child(slots, "2");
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
