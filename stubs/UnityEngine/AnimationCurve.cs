// Stand-in for UnityEngine.AnimationCurve: keys of time and value, evaluated along straight lines between them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		private readonly List<Vector2> keys = new List<Vector2>();

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve curve = new AnimationCurve();
			curve.AddKey(timeStart, valueStart);
			curve.AddKey(timeEnd, valueEnd);
			return curve;
		}

		/// <summary>Adds a key in time order; -1 when a key already stands at that time.</summary>
		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < keys.Count && keys[i].x < time) i++;
			if (i < keys.Count && keys[i].x == time) return -1;
			keys.Insert(i, new Vector2(time, value));
			return i;
		}

		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].x) return keys[0].y;
			for (int i = 1; i < keys.Count; i++)
			{
				if (time > keys[i].x) continue;
				Vector2 a = keys[i - 1], b = keys[i];
				return a.y + (b.y - a.y) * (time - a.x) / (b.x - a.x);
			}
			return keys[keys.Count - 1].y;
		}
	}
}
