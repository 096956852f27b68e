using System.Collections;
using UnityEngine;

/// <summary>
/// An item lying on the battlefield, the item its object is named after. It is picked up when a unit of the player's
/// side touches it: a plain item joins the battle's picked items, which a win keeps. The pick is told (itemPickEvent)
/// and the item's state machine takes it away. Left alone, it goes after its appear time.
/// </summary>
public class Item : MonoBehaviour
{
	public delegate void ItemPickHandler(Item sender);

	private const string DESTROY_EVENT = "DESTROY";
	private const string GET_ITEM_EFFECT = "Prefabs/Effects/GetItem";

	public event ItemPickHandler itemPickEvent;

	protected Definition itemDef;
	protected float affectedValue;

	protected virtual void Awake()
	{
		itemDef = Manager.ItemConfig.GetDefinitionByInternalKey(name);
	}

	void OnTriggerEnter(Collider other)
	{
		Unit unit = other.attachedRigidbody != null ? other.attachedRigidbody.GetComponent<Unit>() : null;
		if (unit != null && unit.UnitOwner == UnitOwner.Player)
		{
			TriggerEffect(other);
		}
	}

	public virtual void TriggerEffect(Collider collider)
	{
		GameObject.Find("GameCore").GetComponent<DropItemsManager>().AddPickedItem(itemDef.Key, 1);
		PlayGetItemEffect();
		SentDestoryEvent();
	}

	/// <summary>
	/// A pick that an event of the game makes, not a touch; a plain item takes none.
	/// </summary>
	public virtual bool TriggerEffect(GameEventType eventType, Hashtable args)
	{
		return false;
	}

	/// <summary>
	/// A plain item makes no sound of its own.
	/// </summary>
	public virtual void PlaySfx()
	{
	}

	/// <summary>
	/// Credits the picked value to the player's coins.
	/// </summary>
	protected void AddToUserProfile(int value)
	{
		Manager.UserProfileManager.GetSelectedProfile().Coins += value;
	}

	protected void PlayGetItemEffect()
	{
		Instantiate(Resources.Load(GET_ITEM_EFFECT), transform.position, Quaternion.identity);
		PlaySfx();
	}

	/// <summary>
	/// Tells the pick and sends the item's state machine DESTROY; a picked item meets nothing more.
	/// </summary>
	protected void SentDestoryEvent()
	{
		collider.enabled = false;
		if (itemPickEvent != null)
		{
			itemPickEvent(this);
		}
		GetComponent<PlayMakerFSM>().SendEvent(DESTROY_EVENT);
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
