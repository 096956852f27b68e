/*
 * Declares an event callback taking an int, plus a three-value CriticalWave enum.
 */
using UnityEngine;

public delegate void CriticalWaveEvent(int criticalWave);

public enum CriticalWave
{
	None = 0,
	WithEffect = 1,
	NoEffect = 2
}
