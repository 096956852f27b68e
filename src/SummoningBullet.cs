/*
 * Ammo that summons player units when fired instead of flying, then destroys itself. Each summon
 * picks a random unit key from a comma-separated pool. It walks that unit's level entries from the
 * last one down, takes the first whose maxLife is under a limit, and spawns it near the bullet. A
 * summon effect plays at the unit's feet, and the unit's requireMP is added to the player's MP.
 * Pool, HP limit and count all come from the inherited SpecialKeyConfig map.
 */
using UnityEngine;
using System;

public class SummoningBullet : Ammo
{
    private const string DO_DAMAGE = "DoDamage";
	
	[SerializeField]
	private float range;
	[SerializeField]
	private GameObject summonEffect;

    private string summonPool;
    
    private string KEY_MAX_HP = "maxLife";
    /// <summary>
    /// Entries 0, 1 and 2 are read as pool, HP limit and amount. All three must be present in
    /// SpecialKeyConfig, and the last two must parse as ints.
    /// </summary>
    private readonly string[] KEY_SPECIAL_ATTACK_KEY = new string[] { "summonPool", "summonHpLimit", "summonAmountLimit" }; 

	private UnitManager unitManager;
	protected override void Awake()
	{
		base.Awake();
		// Needs a scene object named "GameCore" carrying a UnitManager when this wakes.
		unitManager = GameObject.Find("GameCore").GetComponent<UnitManager>();
	}

	protected override void Fire ()
	{
		IsFlying = true;

		// An amount of zero or less summons nothing, but the bullet still explodes.
		int amount = int.Parse(SpecialKeyConfig[KEY_SPECIAL_ATTACK_KEY[2]]);
		for (int index = 0; index < amount; index++)
		{
            SummonArmy();
		}
		Explode();
	}

	protected override void Explode ()
	{
		IsFlying = false;
		Destroy(transform.root.gameObject);
	}

    private void SummonArmy()
    {
        string unitPool = SpecialKeyConfig[KEY_SPECIAL_ATTACK_KEY[0]];
        int hpLimit = int.Parse(SpecialKeyConfig[KEY_SPECIAL_ATTACK_KEY[1]]);
        
		string[] pool = unitPool.Split(',');
		// Integer Random.Range excludes its upper bound, so each pool entry is equally likely:
		// "a,b" yields index 0 or 1.
		string summonUnitKey = pool[UnityEngine.Random.Range(0, pool.Length)];
		
        Definition definition = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(summonUnitKey);
        for (int index = 0; index < definition.LevelArray.Count; index++)
        {
            // Reads the level array backwards, so with 3 entries index 0 reads entry 2.
            ObjectLevelDefinition levelDefinition = (ObjectLevelDefinition)definition.LevelArray[definition.LevelArray.Count - index - 1];
            int maxHp = int.Parse(levelDefinition.GetAttributeValue(KEY_MAX_HP));

            // If no level is under the limit, the first array entry is used. Example: maxLife 100,
            // 200, 300 with limit 250 reads 300 (rejected), then 200 (chosen), and passes level 3
            // - 1 = 2.
            if (maxHp < hpLimit || index == definition.LevelArray.Count - 1)
            {
                Vector3 spawnPosition = unitManager.GetNextSpawnPosition(definition, UnitOwner.Player);
                GameObject summonObject = unitManager.UnitSpawn(definition, spawnPosition, UnitOwner.Player, false);
                Character summonUnit = summonObject.GetComponentInChildren<Character>();
                // The level passed is the entry's 1-based position in LevelArray, so the last
                // entry gets LevelArray.Count.
                summonUnit = Manager.ArmyUnitConfig.SetupConfig(definition, summonUnit, definition.LevelArray.Count - index);

                // Guarantee enough space for unit.
				float xOffset = transform.position.x + UnityEngine.Random.Range(-range, range);
				// Only x is scattered, within plus or minus range of the bullet; y and z stay
				// where UnitSpawn put the unit.
				summonObject.transform.position = new Vector3(xOffset, summonObject.transform.position.y, summonObject.transform.position.z);

				AddSummonEffect(summonUnit);
								
				if (definition.AttributeMap.ContainsKey("requireMP")) 
				{
					// Credited once per unit summoned, so an amount of 3 adds requireMP three
					// times.
					MPGenerator.PlayerMP += float.Parse((string)definition.AttributeMap["requireMP"]);
				}

                // Stops after one spawn, so each SummonArmy call summons exactly one unit.
                break;
            }
        }
    }
	
	private void AddSummonEffect(Character unit)
	{
		BoxCollider bodyCollider = unit.BodyCollider;
		Transform spriteRoot = unit.transform.parent ;
		Vector2 colliderPosition = bodyCollider.transform.localPosition;
		Vector3 bodyColliderPosition = bodyCollider.center;
		Vector2 bodyColliderSize = bodyCollider.size;
		// Bottom centre of the body collider: its local position plus center, lowered by half its
		// height, then turned to world space through the unit's parent.
		bodyColliderPosition = new Vector2(colliderPosition.x + bodyColliderPosition.x, colliderPosition.y + bodyColliderPosition.y - bodyColliderSize.y / 2f);
		bodyColliderPosition = spriteRoot.TransformPoint(bodyColliderPosition);
		// z sits one below the unit's z but is capped at 1.
		Vector3 position = new Vector3(bodyColliderPosition.x, bodyColliderPosition.y, Mathf.Min(unit.UnitTransform.position.z - 1, 1));
		Instantiate(summonEffect, position, Quaternion.identity);
	}
}
