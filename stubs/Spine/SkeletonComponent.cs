// Stand-in for the Spine runtime's SkeletonComponent: a component that draws a skeleton.
using UnityEngine;

public class SkeletonComponent : MonoBehaviour
{
	public Spine.Skeleton skeleton = new Spine.Skeleton();

	/// <summary>Each live copy draws its own skeleton, as the runtime builds one for each.</summary>
	protected virtual void Awake()
	{
		skeleton = new Spine.Skeleton();
	}
}
