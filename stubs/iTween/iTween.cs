// Stand-in for iTween: each tween is an iTween component on the tweened object, run by the frame loop (linear easing).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private string type;
	private Hashtable args;
	private float from;
	private float to;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float duration;
	private float elapsed;
	private bool done;

	/// <summary>The arguments as alternating name and value.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Runs a number from "from" to "to" over "time" seconds, sending "onupdate" with the number each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	/// <summary>Moves the object's position to "x"/"y" (z stays), in "time" seconds or at "speed".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static int Count(GameObject target, string type)
	{
		int count = 0;
		foreach (iTween tween in target.GetComponents<iTween>())
			if (!tween.done && tween.type == type) count++;
		return count;
	}

	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.done || tween.type != type) continue;
			tween.done = true;
			Destroy(tween);
		}
	}

	private static void Launch(GameObject target, string type, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
	}

	private static float Number(object value, float otherwise)
	{
		return value == null ? otherwise : Convert.ToSingle(value);
	}

	private void Start()
	{
		duration = Number(args["time"], 1f);
		if (type == "value")
		{
			from = Number(args["from"], 0f);
			to = Number(args["to"], 0f);
			return;
		}
		startPosition = transform.position;
		endPosition = new Vector3(Number(args["x"], startPosition.x), Number(args["y"], startPosition.y), startPosition.z);
		if (args.ContainsKey("speed")) duration = Vector3.Distance(startPosition, endPosition) / Number(args["speed"], 1f);
	}

	private void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
		if (type == "value")
		{
			string onUpdate = args["onupdate"] as string;
			if (!string.IsNullOrEmpty(onUpdate)) SendMessage(onUpdate, from + (to - from) * t, SendMessageOptions.DontRequireReceiver);
		}
		else transform.position = Vector3.Lerp(startPosition, endPosition, t);
		if (t < 1f) return;
		done = true;
		Destroy(this);
		string onComplete = args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(onComplete)) SendMessage(onComplete, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}
