// Stand-in for UnityEngine.BoxCollider: a box, by its center and size in the object's space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
