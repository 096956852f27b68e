// Stand-in for UnityEngine.Resources: loads the files under Resources/ beside the program (src/Resources, copied to the build output).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>The prefabs under Resources, by folder: the start program registers how one is built from its name.</summary>
		public static readonly Dictionary<string, Func<string, GameObject>> prefabs = new Dictionary<string, Func<string, GameObject>>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Func<string, GameObject> prefab;
			if (prefabs.TryGetValue(Path.GetDirectoryName(path), out prefab)) return prefab(Path.GetFileName(path));
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}
	}
}
