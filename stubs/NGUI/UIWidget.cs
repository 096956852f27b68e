// Stand-in for NGUI's UIWidget: the base of what is drawn on the screen; nothing is drawn here, so it is plain state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public Material material;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Puts the widget on whole pixels. There is no art to take a size from, so the size stays as it is.</summary>
	public void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
	}
}
