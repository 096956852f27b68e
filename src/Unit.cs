using UnityEngine;

/// <summary>
/// A unit's body: the object under the unit's root that carries its side, its kind, its hit points and its state
/// machine; the root is what moves. When the hit points run out the unit dies once: unitDeadEvent is raised while the
/// unit still counts on the field, then its state machine hears DEAD.
/// </summary>
public class Unit : MonoBehaviour
{
	public delegate void UnitDeadHandler(object sender);

	public event UnitDeadHandler unitDeadEvent;

	private float hp;
	private bool dead;

	public UnitOwner UnitOwner { get; set; }

	public UnitType UnitType { get; set; }

	public float Hp
	{
		get { return hp; }
		set
		{
			hp = value;
			if (hp <= 0f && !dead)
			{
				Die();
			}
		}
	}

	/// <summary>
	/// The unit's own state machine; the portals have none.
	/// </summary>
	public PlayMakerFSM Fsm
	{
		get { return GetComponent<PlayMakerFSM>(); }
	}

	private void Die()
	{
		dead = true;
		if (unitDeadEvent != null)
		{
			unitDeadEvent(this);
		}
		if (Fsm != null)
		{
			Fsm.SendEvent("DEAD");
		}
	}

	/// <summary>
	/// The unit's last state: it leaves the battlefield.
	/// </summary>
	public void GoToHell()
	{
		Destroy(transform.parent.gameObject);
	}
}
