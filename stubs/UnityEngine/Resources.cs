// Stand-in for UnityEngine.Resources: loads the files under Resources/ beside the program (src/Resources, copied to the build output),
// and the prefabs there, which the start program builds as the project's assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>The prefabs under Resources/ by path: the start program's builder fills each one's object. A prefab
		/// is built on its first Load, out of the scenes under an inactive holder, and kept until the program starts anew.</summary>
		public static readonly Dictionary<string, System.Action<GameObject>> prefabs = new Dictionary<string, System.Action<GameObject>>();
		private static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
		private static GameObject assets;

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (prefabs.ContainsKey(path)) return Prefab(path);
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			return null;
		}

		private static GameObject Prefab(string path)
		{
			if (assets == null)
			{
				assets = new GameObject("Resources");
				assets.SetActive(false);
				Object.DontDestroyOnLoad(assets);
				built.Clear();
			}
			GameObject prefab;
			if (!built.TryGetValue(path, out prefab))
			{
				prefab = new GameObject(Path.GetFileName(path));
				prefab.transform.parent = assets.transform;
				prefabs[path](prefab);
				built[path] = prefab;
			}
			return prefab;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}
	}
}
