// Stand-in for the Spine runtime's SkeletonAnimation: the component that plays a skeleton's animations through its
// AnimationState.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public string animationName = "";
	public bool useAnimationName;
	public bool loop;
	public Spine.AnimationState state;

	void Awake()
	{
		state = new Spine.AnimationState();
	}
}
