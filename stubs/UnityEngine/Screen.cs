// Stand-in for UnityEngine.Screen: the size of the device screen in pixels.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
