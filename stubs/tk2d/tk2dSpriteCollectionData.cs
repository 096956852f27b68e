// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection's data, here without sprites.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
