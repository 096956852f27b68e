/// <summary>
/// A side's MP generator state, copied by value.
/// </summary>
public struct MPData
{
	public float CurrentMP;
	public int CurrentMPLevel;
	public double GenMPRate;
	public double RequireMP;
	public double Capacity;
}
