// Stand-in for NGUI's TweenPosition: tweens the local position of its object; the curve may overshoot the ends.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Transform cachedTransform { get { return transform; } }

	protected override void OnUpdate(float factor)
	{
		cachedTransform.localPosition = from + (to - from) * factor;
	}
}
