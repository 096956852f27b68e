// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite of a sprite collection.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
}
