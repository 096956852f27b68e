using UnityEngine;

/// <summary>
/// The result panel that the result popup replaced; only a field of EndGameResult still names it.
/// </summary>
public class ResultPanel : MonoBehaviour
{
}
