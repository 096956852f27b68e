using UnityEngine;

/// <summary>
/// The battlefield's map: the background's bounds, which the units and the camera stay inside.
/// </summary>
public class EnvManager : MonoBehaviour
{
	[SerializeField]
	private Rect bgBound = new Rect(0f, -360f, 2560f, 720f);

	public Rect BgBound
	{
		get { return bgBound; }
	}

	public void BoundInMap(GameObject target)
	{
		BoundInMap(target, 0f, 0f);
	}

	/// <summary>
	/// Keeps the target's x between the map's left end plus leftMargin and its right end less rightMargin.
	/// </summary>
	public void BoundInMap(GameObject target, float leftMargin, float rightMargin)
	{
		Vector3 position = target.transform.position;
		position.x = Mathf.Clamp(position.x, bgBound.xMin + leftMargin, bgBound.xMax - rightMargin);
		target.transform.position = position;
	}

	/// <summary>
	/// The same place as the other side of a PVP battle sees it: the map mirrored.
	/// </summary>
	public Vector3 ConvertPositionToOtherSide(UnitOwner owner, Vector3 position)
	{
		return new Vector3(bgBound.xMin + bgBound.xMax - position.x, position.y, position.z);
	}
}
