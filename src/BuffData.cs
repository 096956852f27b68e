/// <summary>
/// A buff that an attack gives: the Buff class that makes it, its value and the seconds it lasts.
/// </summary>
public class BuffData
{
	public string buffType;
	public float value;
	public float duration;

	public BuffData(string buffType, float value, float duration)
	{
		this.buffType = buffType;
		this.value = value;
		this.duration = duration;
	}
}
