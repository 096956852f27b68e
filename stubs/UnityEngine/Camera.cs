// Stand-in for UnityEngine.Camera: the view of the scene. Nothing is drawn; the game reads the main camera's
// orthographic size and the screen size through Unity's old GetScreenWidth/GetScreenHeight.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera whose object is tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.ActiveObjects())
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.tag == "MainCamera") return camera;
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public float GetScreenWidth()
		{
			return Screen.width;
		}

		public float GetScreenHeight()
		{
			return Screen.height;
		}
	}
}
