// Stand-in for NGUI's UIFont: the font a label is written in; nothing is drawn here, so it holds nothing.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
