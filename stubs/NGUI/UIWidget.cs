// Stand-in for NGUI's UIWidget: the base of what is drawn on the screen.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}
