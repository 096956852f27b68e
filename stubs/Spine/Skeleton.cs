// Stand-in for the Spine runtime's Spine.Skeleton: the drawn skeleton's tint.
namespace Spine
{
	public class Skeleton
	{
		/// <summary>Alpha of the whole skeleton.</summary>
		public float A = 1f;
	}
}
