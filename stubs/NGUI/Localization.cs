// Stand-in for NGUI's Localization (with the game's Get(key, languageIndex)): one "key = value" table a language in
// Resources/Localization, the languages listed in order in Resources/Localization/languages.txt; the chosen language
// is kept in PlayerPrefs ("Language") across starts, as the library keeps it.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	private static Localization mInstance;

	public TextAsset[] languages;

	private string mLanguage;
	private Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	private readonly Dictionary<int, Dictionary<string, string>> mTables = new Dictionary<int, Dictionary<string, string>>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Localization");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		TextAsset list = (TextAsset)Resources.Load("Localization/languages");
		List<TextAsset> found = new List<TextAsset>();
		foreach (string name in list.text.Split('\n'))
			if (name.Trim().Length > 0) found.Add((TextAsset)Resources.Load("Localization/" + name.Trim()));
		// This stub always loads its languages from Resources/Localization/languages.txt and
		// overwrites any array set in the inspector, whereas NGUI's Localization uses the
		// languages array as assigned.
		languages = found.ToArray();
		currentLanguage = PlayerPrefs.GetString("Language", languages[0].name);
	}

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			for (int i = 0; i < languages.Length; i++)
			{
				if (languages[i].name != value) continue;
				mLanguage = value;
				mDictionary = Table(i);
				PlayerPrefs.SetString("Language", value);
			}
		}
	}

	private Dictionary<string, string> Table(int index)
	{
		Dictionary<string, string> table;
		if (mTables.TryGetValue(index, out table)) return table;
		table = new Dictionary<string, string>();
		foreach (string line in languages[index].text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return mTables[index] = table;
	}

	public string Get(string key)
	{
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}

	public string Get(string key, int languageIndex)
	{
		string value;
		return Table(languageIndex).TryGetValue(key, out value) ? value : key;
	}
}
