using UnityEngine;

/// <summary>
/// The map's PVP alert; the map only holds it.
/// </summary>
public class PVPAlert : MonoBehaviour
{
}
