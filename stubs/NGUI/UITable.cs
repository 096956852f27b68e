// Stand-in for NGUI's UITable: lays its active children out in one column, top down in their order, each just below
// the last by the height of its widgets (as in NGUI, a widget's size is its scale, placed by its pivot).
// repositionNow asks for a layout at the end of the frame.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Vector3 p = child.localPosition;
			float top = 0f, bottom = 0f;
			bool any = false;
			foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
			{
				// The widget's bottom edge in its own units: -1 for a top pivot, -0.5 for a middle one, 0 for a bottom one.
				float edge = -1f + (int)w.pivot / 3 * 0.5f;
				float a = Height(w, edge) - p.y, b = Height(w, edge + 1f) - p.y;
				top = any ? Mathf.Max(top, Mathf.Max(a, b)) : Mathf.Max(a, b);
				bottom = any ? Mathf.Min(bottom, Mathf.Min(a, b)) : Mathf.Min(a, b);
				any = true;
			}
			child.localPosition = new Vector3(p.x, y - top, p.z);
			y -= top - bottom;
		}
	}

	/// <summary>The height in the table of a point at the given height in the widget's own units.</summary>
	private float Height(UIWidget w, float edge)
	{
		return transform.InverseTransformPoint(w.cachedTransform.TransformPoint(new Vector3(0f, edge, 0f))).y;
	}
}
