// Stand-in for UnityEngine.PlayerPrefs: one file, named by the GAME_PREFS setting (default PlayerPrefs.json in the working folder; GAME_PREFS_2, default PlayerPrefs2.json, on the start program's second phone), saved at the end of each frame that changed it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;
		private static bool dirty;

		/// <summary>
		/// Unity's PlayerPrefs has no such member. The path is read anew on each call, but Save
		/// writes to the file the values were first loaded from, until Forget drops them.
		/// </summary>
		public static string file
		{
			get { return Engine.Setting("GAME_PREFS") ?? "PlayerPrefs" + Engine.phone + ".json"; }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					loadedFrom = file;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		private static void Set(string key, string value)
		{
			Values[key] = value;
			dirty = true;
		}

		private static string Get(string key)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static void DeleteKey(string key) { dirty |= Values.Remove(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			dirty = true;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key);
			return v != null && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key);
			return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key);
			return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
		}

		public static void Save()
		{
			if (!dirty) return;
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
			dirty = false;
		}

		internal static void Forget()
		{
			values = null;
			dirty = false;
		}
	}
}
