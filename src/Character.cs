using UnityEngine;

/// <summary>
/// A unit that walks: where it wants to go, how fast, its defence (its armour against hits), and its Spine animation on
/// the same object, beside its state machine; and the freeze that holds it still, as the enemy preview does. A hit
/// with a knock-back distance knocks a standing unit back.
/// </summary>
public class Character : Unit
{
	private const string KNOCKBACK_EVENT = "KNOCKBACK";
	private const string KNOCKDOWN_ANIMATION = "Knockdown";
	/// <summary>
	/// How far from the map's end behind it a knock-back leaves a unit at the least.
	/// </summary>
	private const float KNOCKBACK_MARGIN = 300f;

	public enum Direction
	{
		None,
		Left,
		Right
	}

	/// <summary>
	/// Raised when this character is hit.
	/// </summary>
	public GameDelegate.VoidDelegate dealDamageDelegate;

	public Direction MoveDirection { get; set; }

	public float MoveSpeed { get; set; }

	public float Defense { get; set; }

	private float knockbackDistance;
	private string lastAnimationName;

	public SkeletonAnimation CharAnimation
	{
		get { return GetComponent<SkeletonAnimation>(); }
	}

	/// <summary>
	/// The animation the unit plays, as its state machine names it. Playing it raises its event: the function of the
	/// animation's name on the behaviours of this object (a strike, a heal, a summon).
	/// </summary>
	public string LastAnimationName
	{
		get { return lastAnimationName; }
		set
		{
			lastAnimationName = value;
			CharAnimation.animationName = value;
			SendMessage(value, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override float Armor
	{
		get { return Defense; }
	}

	/// <summary>
	/// Tells who waits for this character's hits; a standing unit hit with a knock-back distance is knocked down.
	/// </summary>
	protected override void OnHit(float knockbackDistance)
	{
		if (dealDamageDelegate != null)
		{
			dealDamageDelegate();
		}
		if (knockbackDistance > 0f && Hp > 0f && Fsm != null)
		{
			this.knockbackDistance = knockbackDistance;
			Fsm.SendEvent(KNOCKBACK_EVENT);
		}
	}

	/// <summary>
	/// Pushes the unit back, away from the other side, by the distance of the hit that knocked it down, but not nearer
	/// than the margin to the map's end behind it, and plays Knockdown.
	/// </summary>
	public void Knockback()
	{
		GameObject root = transform.parent.gameObject;
		EnvManager envManager = GameObject.Find("GameCore").GetComponent<EnvManager>();
		if (UnitOwner == UnitOwner.Player)
		{
			root.transform.position -= new Vector3(knockbackDistance, 0f, 0f);
			envManager.BoundInMap(root, KNOCKBACK_MARGIN, 0f);
		}
		else
		{
			root.transform.position += new Vector3(knockbackDistance, 0f, 0f);
			envManager.BoundInMap(root, 0f, KNOCKBACK_MARGIN);
		}
		LastAnimationName = KNOCKDOWN_ANIMATION;
	}

	/// <summary>
	/// The unit's state machine moves it and picks its attacks; a frozen unit's is stopped.
	/// </summary>
	public void TriggerFreezeUnit(bool freeze)
	{
		Fsm.enabled = !freeze;
		if (!freeze && Hp <= 0f)
		{
			// It fell while frozen, when its state machine could not hear DEAD.
			Fsm.SendEvent("DEAD");
		}
	}
}
