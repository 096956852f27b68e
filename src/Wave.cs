/*
 * An attack that places itself ahead of the leftmost enemy and advances in steps driven by
 * animation events. Awake clones the original sprite into a fixed queue. Each NextWave event shows
 * the front clone just ahead, plays it and puts it at the back, and each MoveWave event shifts the
 * ammo by moveOffsetX. Hits work as in Tide: each unit once, with damage drained from AttackPower.
 * Once x reaches distance.x, the clones and the root are destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wave : Ammo
{
    private const string NEXT_WAVE = "NextWave";
    private const string MOVE_WAVE = "MoveWave";
    private const string FADE_IN = "fadeIn";
    private const string FADE_OUT = "fadeOut";
	
    [SerializeField]
	private float offset;
	
    [SerializeField]
    private float fadeInDuration;
    [SerializeField]
    private float fadeOutDuration;
	
    [SerializeField]
    private tk2dAnimatedSprite orgSprite;

    /// <summary>
    /// Rebuilt in Awake, so any serialized contents are replaced.
    /// </summary>
    [SerializeField]
    private Queue<tk2dAnimatedSprite> spriteQueue;
    private List<Unit> targets;
    private float maxAttackPower;
	
	[SerializeField]
	private float speed = 1;

    [SerializeField]
    private float moveOffsetX = 1;

    /// <summary>
    /// The number of clones. With 3, the fourth NextWave reuses the first clone and restarts its
    /// animation.
    /// </summary>
    [SerializeField]
    private int spriteQueueSize = 3;
	
	protected override void Awake ()
	{
		base.Awake ();

        targets = new List<Unit>();
        spriteQueue = new Queue<tk2dAnimatedSprite>(); 
        if (orgSprite == null)
        {
            orgSprite = GetComponentInChildren<tk2dAnimatedSprite>();
        }

        // Create SpriteQueue
        for (int index = 0; index < spriteQueueSize; index++)
        {
            tk2dAnimatedSprite itm = (Instantiate(orgSprite.gameObject) as GameObject).GetComponent<tk2dAnimatedSprite>();
            itm.name = "cloneWave" + index;
            // Links every clone's frame events and clip completion back to this Wave.
            itm.animationEventDelegate = AnimationEventDelegate;
            itm.animationCompleteDelegate = CompleteAniamtion;
            itm.playAutomatically = false;
            // Hidden until dequeued; CompleteAniamtion hides it again when its clip ends.
            itm.renderer.enabled = false;
            spriteQueue.Enqueue(itm);
        }
		ActivateCollision(false);
	}

    protected override void Fire()
    {
        Debug.Log("Fire");
        IsFlying = true;
        maxAttackPower = AttackPower;

        UnitManager unitManager = GameObject.Find("GameCore").GetComponent<UnitManager>();
        Dictionary<string, Character> enemySpawnList = unitManager.UnitCounter.EnemySpawnList;

        // Unlike Tide, the default is the hero's own x, not a screen width behind it.
        float farthestX = unitManager.SummonedHero.UnitTransform.position.x; // Store the smallest x position among enemy units, default value is the position of hero.

        foreach (string unitKey in enemySpawnList.Keys)
        {
            Character unit = enemySpawnList[unitKey];
            farthestX = Mathf.Min(unit.UnitTransform.position.x, farthestX);
        }

        ammoTransform.position = new Vector3(farthestX + offset, ammoTransform.position.y, ammoTransform.position.z);
        
        RefreshFlyingDirection();

        // No fade-in here, so collision is active from the first frame.
        ActivateCollision(true);

        // Only the first step is started here. Later steps come from frame events named NextWave,
        // so a clip without one stops the wave after a single sprite.
        NextWave();
    }

    public void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
    {
        // Event names are compared without regard to case; other names are ignored.
        if (frame.eventInfo.ToUpper() == NEXT_WAVE.ToUpper())
        {
            NextWave();
        }
        else if (frame.eventInfo.ToUpper() == MOVE_WAVE.ToUpper())
        {
            MoveWave();
        }
    }

    public void NextWave()
    {
        // Compares absolute x against distance.x, not start plus distance. Starting at 200 with
        // distance.x 600, steps continue until x reaches 600.
        if (ammoTransform.position.x < distance.x)
         {
             tk2dAnimatedSprite itm = spriteQueue.Dequeue();
             itm.transform.position = new Vector3(ammoTransform.position.x + moveOffsetX, ammoTransform.position.y, ammoTransform.position.z);
             itm.renderer.enabled = true;
             itm.Play();
             // Alpha comes from the pool at spawn time, from 1 when full down to 0.2 when empty.
             itm.color = new Color(1f, 1f, 1f, AttackPower / maxAttackPower * 0.8f + 0.2f);
             spriteQueue.Enqueue(itm);
         }
         else
         {
             Explode();
         }
    }
    public void MoveWave()
    {
        // Each step moves by moveOffsetX, so with 1 it takes 400 MoveWave events to cover 400
        // units.
        ammoTransform.position = new Vector3(ammoTransform.position.x + moveOffsetX, ammoTransform.position.y, ammoTransform.position.z);
    }

    public void CompleteAniamtion(tk2dAnimatedSprite sprite, int clipId)
    {
        sprite.renderer.enabled = false;
    }

    private void SpriteExplode(GameObject sender)
    {
        Destroy(sender);
    }

    protected override void OnTriggerEnter(Collider other)
    {
        Debug.Log("Wave OnTriggerEnter - " + AttackPower);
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
                    Vector2 effectRange = new Vector2(bodyCollider.size.x / 4f, bodyCollider.size.y / 4f);
                    Vector2 position = new Vector2(UnityEngine.Random.Range(-effectRange.x, effectRange.x), UnityEngine.Random.Range(-effectRange.y, effectRange.y));

                    Transform spriteRoot = unit.transform.parent;
                    Vector2 colliderPosition = bodyCollider.transform.localPosition;
                    Vector2 offset = bodyCollider.center;
                    offset = new Vector2(colliderPosition.x + offset.x, colliderPosition.y + offset.y);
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

                // Damage is capped at the unit's HP as in Tide, and collision switches off once
                // the pool is spent.
                float appliedDamage = Mathf.Min(AttackPower, unit.Hp);
                unit.DealDamage(appliedDamage, CriticalRate, KnockbackDistance);
                AttackPower -= appliedDamage;
                if (AttackPower <= 0)
                {
                    ActivateCollision(false);
                }
            }
        }
    }

    protected override void Explode()
    {
        IsFlying = false;
        // The clones were instantiated without a parent, so they would not go with the root; each
        // one is destroyed here first.
        while (spriteQueue.Count > 0)
        {
            Destroy(spriteQueue.Dequeue().gameObject);
        }
        Destroy(transform.root.gameObject);
    }

    private void ActivateCollision(bool activate)
    {
        collider.enabled = activate;
    }
}
