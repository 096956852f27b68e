// Stand-in for NGUI's UITweener: the base of the tweens. While enabled it moves a factor from 0 to 1 over the duration
// (after the delay), eased by the method and shaped by the curve, and hands it to the tween to write its value. A tween
// in style Once disables itself at the end and sends callWhenFinished to the eventReceiver; PingPong goes back and forth.
// Like NGUI's tweens it runs on unscaled time, so popups still open and close while the game is paused by Time.timeScale.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseInOut
	}

	public enum Style
	{
		Once,
		PingPong
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float mFactor;
	private float mDirection = 1f;
	private float mDelayLeft;
	private bool mStarted;

	/// <summary>Writes the tweened value for the shaped factor (0 at from, 1 at to).</summary>
	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += mDirection * (duration > 0f ? delta / duration : 1f);
		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = Mathf.Clamp01(2f - mFactor);
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = Mathf.Clamp01(-mFactor);
				mDirection = 1f;
			}
		}
		else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Sample(mFactor);
	}

	private void Sample(float factor)
	{
		float t = method == Method.EaseInOut ? factor * factor * (3f - 2f * factor) : factor;
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(t) : t);
	}

	/// <summary>Plays on from where the tween stands, forward to the end or back to the start.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Rewinds to the start, forward, with the delay to wait again, and writes the start value.</summary>
	public void Reset()
	{
		mStarted = false;
		mDirection = 1f;
		mFactor = 0f;
		Sample(0f);
	}
}
