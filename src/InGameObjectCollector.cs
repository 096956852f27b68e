using UnityEngine;

/// <summary>
/// The battle screen's groups of controls, for the story's checks and settings.
/// </summary>
public class InGameObjectCollector : MonoBehaviour
{
	public GameObject slotItemGroup;
	public GameObject skillGroup;
	public GameObject summonGroup;
	public GameObject moveControlGroup;
	public GameObject mpButtonObject;
}
