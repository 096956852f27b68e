// Stand-in for UnityEngine.Application: scene loading through the scenes the start program registered, the platform, and OpenURL, which only records and prints.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
			Engine.pendingLoad = null;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingScene = name;
			Engine.pendingLoad = new AsyncOperation { frames = 3, framesLeft = 3 };
			return Engine.pendingLoad;
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			System.Console.WriteLine("[open URL] " + url);
		}
	}
}
