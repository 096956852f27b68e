// Stand-in for NGUI's UIPanel: draws the widgets below it. Nothing is drawn here; the code only finds, enables,
// disables and destroys it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
