// Stand-in for the Spine runtime's SkeletonAnimation: plays a skeleton's animations by name on the frame loop.
using UnityEngine;

public class SkeletonAnimation : SkeletonComponent
{
	public string animationName = "";
	/// <summary>While set, the animation that animationName names is the one played.</summary>
	public bool useAnimationName;
	public bool loop;
	/// <summary>Seconds an animation lasts: the art is missing, so one length serves every animation.</summary>
	public float duration = 1f;
	public Spine.AnimationState state = new Spine.AnimationState();

	protected override void Awake()
	{
		base.Awake();
		state = new Spine.AnimationState();
		if (useAnimationName) state.SetAnimation(animationName, loop);
	}

	private void Update()
	{
		if (useAnimationName && animationName != state.AnimationName) state.SetAnimation(animationName, loop);
		state.Update(Time.deltaTime, duration);
	}
}
