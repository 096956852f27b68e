using UnityEngine;

/// <summary>
/// Gives buffs to units: the buff's component on the unit, made if it has none, takes the buff's value and duration.
/// </summary>
public static class BuffManager
{
	public static void AddBuff(BuffData data, Unit target)
	{
		System.Type kind = typeof(Buff).Assembly.GetType(data.buffType);
		Buff buff = (Buff)target.GetComponent(kind);
		if (buff == null)
		{
			buff = (Buff)target.gameObject.AddComponent(kind);
		}
		buff.Apply(data.value, data.duration);
	}
}
