// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite of a sprite collection, drawn by its object's renderer.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
}
