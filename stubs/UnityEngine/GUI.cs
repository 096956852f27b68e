// Stand-in for UnityEngine.GUI, the immediate-mode debug GUI: there is no screen to draw on, so nothing shows and no
// button is ever pressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}
}
