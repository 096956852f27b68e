/*
 * A sweeping attack that starts left of the leftmost enemy, fades in, then moves by the inherited
 * distance and explodes. Each unit it touches is hit once, and damage comes out of a shared pool,
 * AttackPower, which drains by the damage dealt. Alpha tracks the remaining pool between 0.2 and
 * 1. Collision stays off until the fade-in finishes and turns off again once the pool is empty.
 * Explode destroys the root when movement ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tide : Ammo
{
    [SerializeField]
	private float offset;
	
    [SerializeField]
    private float fadeInDuration;
    [SerializeField]
    private float fadeOutDuration;
	
    [SerializeField]
    private SkeletonComponent sprite;
	
	/// <summary>
	/// Units already hit; keeps the repeated stay triggers from damaging one unit twice.
	/// </summary>
	private List<Unit> targets;
    /// <summary>
    /// AttackPower at fire time, the denominator for every alpha value.
    /// </summary>
    private float maxAttackPower;
	
	[SerializeField]
	private float speed = 10;
	
	protected override void Awake ()
	{
		base.Awake ();

		targets = new List<Unit>();
		ActivateCollision(false);
        UpdateAlpha(0f);
	    // Replaces the serialized reference with this object's component; the UpdateAlpha(0f) call
	    // above still used the serialized one.
	    sprite = GetComponent<SkeletonComponent>();
	}

	protected override void Fire ()
	{
		IsFlying = true;
        maxAttackPower = AttackPower;
		
		UnitManager unitManager = GameObject.Find("GameCore").GetComponent<UnitManager>();
		Dictionary<string, Character> enemySpawnList = unitManager.UnitCounter.EnemySpawnList;
		float farthestX = unitManager.SummonedHero.UnitTransform.position.x - Camera.main.GetScreenWidth(); // Store the smallest x position among enemy units, default value is the position of hero - screen width.
		
		foreach (string unitKey in enemySpawnList.Keys)
		{
			Character unit = enemySpawnList[unitKey];
			farthestX = Mathf.Min(unit.UnitTransform.position.x, farthestX);
		}
		
		// y is forced to 160 and z to -10. With the hero at x 500, a screen width of 800 and no
		// enemy further left, x becomes -300 + offset.
		ammoTransform.position = new Vector3(farthestX + offset, 160, -10f);
		RefreshFlyingDirection();

		// With a fade-in, collision turns on only through oncomplete after alpha reaches 1.
		// Without one, collision and full alpha are set at once.
		if (fadeInDuration > 0 && sprite != null)
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0, "to", 1, "time", fadeInDuration, "easetype", iTween.EaseType.linear,
                "onupdate", "UpdateAlpha",
                "oncomplete", "ActivateCollision", 
                "oncompleteparams", true));
        }
        else
        {
            ActivateCollision(true);
            UpdateAlpha(1f);
        }

		// The destination is computed from the new start position, so the tide travels distance
		// from where it was placed.
		iTween.MoveTo(gameObject, iTween.Hash(
						"x", ammoTransform.position.x + distance.x, 
						"y", ammoTransform.position.y + distance.y,
						"speed", speed, 
						"easetype", iTween.EaseType.linear,
						"oncomplete", "Explode"));
	}
	
	/// <summary>
	/// Routing stay into enter lets units already overlapping when collision switches on still get
	/// hit; the targets list stops repeats.
	/// </summary>
	protected override void OnTriggerStay(Collider other)
	{
		OnTriggerEnter(other);
	}
	
    protected override void OnTriggerEnter(Collider other)
    {
        if (IsFlying)
        {
			Unit unit = other.attachedRigidbody.GetComponent<Unit>();
			if (unit != null && !targets.Contains(unit))
			{	
				targets.Add(unit);

                if (hitEffects != null && hitEffects.Length > 0)
                {
                    GameObject hitEffect = hitEffects[UnityEngine.Random.Range(0, hitEffects.Length)];
                    BoxCollider bodyCollider = unit.BodyCollider;
                    // The hit effect is scattered within a quarter of the collider's size either
                    // side of its centre.
                    Vector2 effectRange = new Vector2(bodyCollider.size.x / 4f, bodyCollider.size.y / 4f);
                    Vector2 position = new Vector2(UnityEngine.Random.Range(-effectRange.x, effectRange.x), UnityEngine.Random.Range(-effectRange.y, effectRange.y));

                    Transform spriteRoot = unit.transform.parent;
                    Vector2 colliderPosition = bodyCollider.transform.localPosition;
                    Vector2 offset = bodyCollider.center;
                    offset = new Vector2(colliderPosition.x + offset.x, colliderPosition.y + offset.y);
                    // The collider's local position plus center is turned into world space through
                    // the unit's parent.
                    offset = spriteRoot.TransformPoint(offset);
                    Vector3 initializePosition = new Vector3(offset.x + position.x, offset.y + position.y, -8f);
                    Instantiate(hitEffect, initializePosition, Quaternion.identity);
                }

				if (BuffDataList != null)
				{
					foreach (BuffData buffData in BuffDataList)
					{
						BuffManager.AddBuff(buffData, unit);
					}
				}
				
				// Damage is capped at the unit's HP, so the pool drains only by what is used. Pool
				// 100 against HP 30 deals 30 and leaves 70; then HP 90 takes the remaining 70, the
				// pool reaches 0 and collision switches off.
				float appliedDamage = Mathf.Min(AttackPower, unit.Hp);
				unit.DealDamage(appliedDamage, CriticalRate, KnockbackDistance);
				AttackPower -= appliedDamage;
				if (AttackPower <= 0)
                {
                    ActivateCollision(false);
                }

                if (fadeOutDuration > 0 && sprite != null)
                {
                    // Cancels the running alpha tween so only the newest fade drives the sprite.
                    if (iTween.Count(gameObject, "value") > 0)
                    {
                        iTween.Stop(gameObject, "value");
                    }

                    
                    // The target alpha is remaining / max * 0.8 + 0.2: a pool at 70 of 100 gives
                    // 0.76, an empty one 0.2.
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", sprite.skeleton.A, 
                        "to", AttackPower / maxAttackPower * 0.8f + 0.2f, 
                        "time", fadeOutDuration, 
                        "easetype", iTween.EaseType.linear,
                        "onupdate", "UpdateAlpha"));

                    Debug.Log(AttackPower + ", " + maxAttackPower);

                }
                else
                {
                    UpdateAlpha(AttackPower / maxAttackPower * 0.8f + 0.2f);
                }
			}
        }
    }
	
	protected override void Explode ()
	{
		IsFlying = false;
		Destroy(transform.root.gameObject);
	}

	private void ActivateCollision(bool activate)
	{
		collider.enabled = activate;
	}

    /// <summary>
    /// Virtual so subclasses can apply alpha to different sprites; here it writes the skeleton's
    /// alpha only when sprite is set.
    /// </summary>
    protected virtual void UpdateAlpha(float value)
    {
        if (sprite != null)
        {
            sprite.skeleton.A = value;
        }
    }
}
