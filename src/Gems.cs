/*
 * Credits coins from a pickup item. Awake loads the "Coins" definition and, for any level but 0,
 * an optional bonusRate from that level's settings. Each trigger multiplies affectedValue by the
 * rate, truncates it to int and credits it, then plays the effect and sends the destroy event.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class Gems : Item {
	
	ItemManager itemMgr;
	float bonusRate = 1.0f;
	
	// Use this for initialization
	protected override void Awake ()
	{
		base.Awake ();
		itemMgr = GameObject.Find("GameCore").GetComponent<ItemManager>();
		itemDef = Manager.ItemConfig.GetDefinitionByInternalKey("Coins");	
		
		if(LevelManager.CurrentLevel != 0){
			LevelDefinition levelDef = Manager.LevelConfig.GetLevel(LevelManager.CurrentLevel);
			if(levelDef.LevelSetting.ContainsKey("bonusRate")){
				// Invariant culture makes "1.5" parse the same under any locale; with
				// affectedValue 3 it yields 4.5, credited as 4.
				bonusRate = float.Parse(levelDef.LevelSetting["bonusRate"], CultureInfo.InvariantCulture);
			}
		}
	}
	
	public override void TriggerEffect(Collider collider)
	{
		// Parsed on each pickup and raised by the level's bonus rate; a non-integer attribute
		// throws before any coin is counted.
		affectedValue = int.Parse(itemDef.GetAttributeValue("affectedValue")) * bonusRate; 
		itemMgr.CollectedCoin += (int)affectedValue;
		
		AddToUserProfile((int)affectedValue);
		PlayGetItemEffect();
		SentDestoryEvent();
	}
	
	public override bool TriggerEffect(GameEventType eventType,Hashtable args) {
		// This event path credits only the user profile and leaves itemMgr.CollectedCoin
		// unchanged.
		AddToUserProfile((int)(int.Parse(itemDef.GetAttributeValue("affectedValue")) * bonusRate));
		PlayGetItemEffect();
		SentDestoryEvent();
		return true;
	}
	
	public override void PlaySfx() {
		Manager.Audio.SoundControl.PlaySFX((int)AudioEngine.SoundEffectType.GetCoin,false);
	}
	
}
