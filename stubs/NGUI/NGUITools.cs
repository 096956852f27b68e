// Stand-in for NGUI's NGUITools: the static helpers the code calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab placed under the parent, at its origin, unrotated, at scale one, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>The component on the object or on the nearest of its parents that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.gameObject.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}
