// Part of the UnityEngine stand-in: the trigger messages of the physics engine. Each fixed step, enabled box
// colliders on active objects are tested for overlap as axis-aligned boxes; a pair of which one is a trigger and one
// has a Rigidbody gets OnTriggerEnter, OnTriggerStay and OnTriggerExit, as Unity sends them.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Physics
	{
		internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		private static bool Live(BoxCollider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		private static void Bounds(BoxCollider c, out Vector3 min, out Vector3 max)
		{
			Vector3 scale = c.transform.lossyScale;
			Vector3 center = c.transform.TransformPoint(c.center);
			Vector3 half = new Vector3(System.Math.Abs(c.size.x * scale.x), System.Math.Abs(c.size.y * scale.y), System.Math.Abs(c.size.z * scale.z)) * 0.5f;
			min = center - half;
			max = center + half;
		}

		private static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin, amax, bmin, bmax;
			Bounds(a, out amin, out amax);
			Bounds(b, out bmin, out bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		internal static void Step()
		{
			List<BoxCollider> colliders = new List<BoxCollider>();
			foreach (GameObject go in Engine.ActiveObjects())
				foreach (BoxCollider c in go.GetComponents<BoxCollider>())
					if (c.enabled && (c.isTrigger || c.attachedRigidbody != null)) colliders.Add(c);
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (Overlap(a, b)) now.Add((a, b));
				}
			}
			foreach ((BoxCollider a, BoxCollider b) in now)
				Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((BoxCollider a, BoxCollider b) in touching)
				if (!now.Contains((a, b)) && Live(a) && Live(b)) Send(a, b, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		private static void Send(BoxCollider a, BoxCollider b, string message)
		{
			if (Live(a) && Live(b)) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (Live(a) && Live(b)) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}
	}
}
