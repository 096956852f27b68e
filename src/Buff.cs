using UnityEngine;

/// <summary>
/// A lasting change on a unit, a component beside its Character. Given a value and a duration it applies the value;
/// when the duration has passed it undoes the change (Reset) and goes. Given again while it lasts, it takes the new
/// value and starts its duration anew.
/// </summary>
public abstract class Buff : MonoBehaviour
{
	private float remainingTime;

	protected virtual void Awake()
	{
	}

	public void Apply(float value, float duration)
	{
		UpdateValue(value);
		remainingTime = duration;
	}

	protected abstract void Reset();

	protected abstract void UpdateValue(float value);

	private void Update()
	{
		remainingTime -= Time.deltaTime;
		if (remainingTime <= 0f)
		{
			Reset();
			Destroy(this);
		}
	}
}
