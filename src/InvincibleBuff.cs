/*
 * Raises a character's defense by the buff's value on top of what it had when the buff was added.
 * It attaches a visual effect and puts the saved defense back on Reset. Awake must run before the
 * first update so the base defense and the effect exist.
 */
using UnityEngine;
using System;

public class InvincibleBuff : Buff
{
    public const float INVINCIBLE_ARMOR = 100000;

    protected const string RESOURCE_EFFECT = "Prefabs/Effects/Invincible";

    private Character character;
    private float originalDefense;
    private BuffEffect buffEffect;
    
	protected override void Awake()
	{
        base.Awake();

        character = GetComponent<Character>();
        // Captured once here, so Reset restores the defense as it was at buff start and drops any
        // later changes to it.
        originalDefense = character.Defense;
        // If the prefab fails to load, the cast or Instantiate throws. The warning is logged and
        // the buff still works, only without buffEffect.
        try
        {
            GameObject effect = (GameObject)Instantiate(Resources.Load(RESOURCE_EFFECT), transform.position, Quaternion.identity);
            effect.transform.parent = transform;
            buffEffect = effect.GetComponent<BuffEffect>();
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message + "\n" + RESOURCE_EFFECT);
        }
	}

    protected override void Reset()
    {
        character.Defense = originalDefense;
        if (buffEffect != null)
        {
            buffEffect.Finish();
        }
    }

    protected override void UpdateValue(float value)
    {
        // Adds to the saved base rather than the current defense, so repeated updates don't stack:
        // base 20 with value 50 gives 70 each time.
        character.Defense = originalDefense + value;
    }
}
