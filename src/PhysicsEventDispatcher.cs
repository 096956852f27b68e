using UnityEngine;

/// <summary>
/// Turns the physics messages its trigger receives into a C# event.
/// </summary>
public class PhysicsEventDispatcher : MonoBehaviour
{
	public delegate void PhysicsEventHandler(Collider other);

	public event PhysicsEventHandler TriggerEnterHandler;

	void OnTriggerEnter(Collider other)
	{
		if (TriggerEnterHandler != null)
		{
			TriggerEnterHandler(other);
		}
	}
}
