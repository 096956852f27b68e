// Stand-in for UnityEngine.Renderer: whether an object is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}
}
