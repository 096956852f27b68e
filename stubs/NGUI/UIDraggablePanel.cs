// Stand-in for NGUI's UIDraggablePanel: a panel whose contents scroll by moving its object.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}
}
