using UnityEngine;

/// <summary>
/// An item lying on the battlefield. It is picked up when a unit of the player's side touches it (the physics
/// layers let only those meet it): itemPickEvent tells who keeps it, and the item goes. Left alone, it goes after
/// its appear time.
/// </summary>
public class Item : MonoBehaviour
{
	public delegate void ItemPickHandler(Item sender);

	public event ItemPickHandler itemPickEvent;

	void OnTriggerEnter(Collider other)
	{
		Unit unit = other.attachedRigidbody.GetComponent<Unit>();
		if (unit != null && unit.UnitOwner == UnitOwner.Player)
		{
			TriggerEffect(other);
		}
	}

	public virtual void TriggerEffect(Collider collider)
	{
		if (itemPickEvent != null)
		{
			itemPickEvent(this);
		}
		DestroyItem();
	}

	public void SetAppearTime(float seconds)
	{
		CancelInvoke("DestroyItem");
		Invoke("DestroyItem", seconds);
	}

	public void DestroyItem()
	{
		Destroy(gameObject);
	}
}
