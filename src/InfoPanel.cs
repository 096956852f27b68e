/*
 * Shows the selection screen's info panel. On Start it indexes the children of enemyPosTrans by
 * name, finds the level of the profile's current dungeon and stage, and in PVE places a still copy
 * of each enemy the level displays under the slot of the same name. setupInfo fills the name,
 * description and icon from a definition, and showInfo slides the panel between its show and hide
 * positions, which the close button toggles.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoPanel : MonoBehaviour {

	private UserProfile currentProfile;
	private LevelDefinition levelDef;

	[SerializeField] private UILabel objectName;
	[SerializeField] private UILabel objectDesc;
	[SerializeField] private UISprite image;
	[SerializeField] private UISprite imageBG;
	[SerializeField] private UIButtonEventDispatcher closeButtonDispatcher;
	[SerializeField] private UIImageButton closeButton;
	[SerializeField] Transform enemyPosTrans; 
	
	Dictionary<string, Transform> enemyPosDict;
	
	[SerializeField] TweenPosition panelTween;
	[SerializeField] Vector3 showInfoPos;
	[SerializeField] Vector3 hideInfoPos;
	bool isShowingInfo;
	
	// Use this for initialization
	void Start () {
	
		enemyPosDict = new Dictionary<string, Transform>();
		
		// GetComponentsInChildren returns the root and every active descendant, so the root is
		// skipped; a duplicate child name makes Add throw.
		Transform[] childTrans = enemyPosTrans.gameObject.GetComponentsInChildren<Transform>();
		
		for(int i=0; i<childTrans.Length; i++)
		{
			if(childTrans[i] != enemyPosTrans)
			{
				enemyPosDict.Add(childTrans[i].name, childTrans[i]);
			}
		}
		
		isShowingInfo = false;
		
		currentProfile = Manager.UserProfileManager.GetSelectedProfile();
		
		// The dungeon and stage give a global level number, and its LevelDefinition holds
		// DisplayEnemy, slot name to unit key, which is empty when the level has none.
		levelDef = Manager.LevelConfig.GetLevel(Manager.DungeonConfig.GetStageLevel(currentProfile.CurrentDungeon, currentProfile.CurrentStage));
		
		if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE)
		{
			this.setupDisplayEnemy();
		}
		
		if(closeButtonDispatcher != null)
		{
			closeButtonDispatcher.ClickHandler += HandleCloseButtonClick;
		}
	}
	
	public void setupDisplayEnemy()
	{
		foreach(KeyValuePair<string, Transform> item in enemyPosDict)
		{
			if(levelDef.DisplayEnemy.ContainsKey(item.Key)){
				
				string enemyKey = levelDef.DisplayEnemy[item.Key];
				Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(enemyKey);
				
				GameObject gameObj = this.EnemySpawn(enemyKey, unitDef, item.Value.position);
				// Parented after spawning, the 0.7 scale is relative to the slot and replaces the
				// scale EnemySpawn set.
				gameObj.transform.parent = item.Value;
				gameObj.transform.localScale = (Vector3.one * 0.7f);
				
				Character unitScript = gameObj.GetComponentInChildren < Character > ();
				
				if(unitScript != null)
				{ 
					// The spawned copy's state machine is off, so the looping Idle set here is the
					// only animation it plays.
					unitScript.CharAnimation.animationName = "Idle";
					unitScript.CharAnimation.useAnimationName = true;
					unitScript.CharAnimation.loop = true;
					unitScript.CharAnimation.state.SetAnimation(unitScript.CharAnimation.animationName, true); // new loop parameter
				}
			}
		}
	}
	
	public void setupInfo(SelectionTab currentTab, Definition def)
	{
		// Any tab but Ally or Skill takes the item colour.
		if(currentTab == SelectionTab.Ally)
		{
			imageBG.color = UpgradeManager.COLOR_UNIT_ICON;
		}
		else if(currentTab == SelectionTab.Skill)
		{
			imageBG.color = UpgradeManager.COLOR_SKILL_ICON;
		}
		else
		{
			imageBG.color = UpgradeManager.COLOR_ITEM_ICON;
		}
		
		
		Localization local = Localization.instance;
		
		// Each field changes only when its attribute exists, so a missing one keeps the text or
		// icon of the previous definition.
		if(def.GetAttributeValue("name") != null)
		{
			objectName.text = local.Get(def.GetAttributeValue("name")); 
		}
		
		if(def.GetAttributeValue("Description") != null)
		{
			objectDesc.text = local.Get(def.GetAttributeValue("Description"));
		}
		if(def.GetAttributeValue("icon")  != null)
		{
			image.spriteName = def.GetAttributeValue("icon");
			image.MakePixelPerfect();
		}
	}
	
	public void showInfo(bool bShow)
	{
		// Asking for the state already held does nothing and leaves a running tween alone.
		if(isShowingInfo == bShow)
		{
			return;
		}
		
		panelTween.enabled = false;
		isShowingInfo = bShow;
		if(isShowingInfo)
			panelTween.to = showInfoPos;
		else panelTween.to = hideInfoPos;
		
		// Starting from the current position lets a reversal mid-slide continue from where the
		// panel is; Reset rewinds the tween before it is enabled again.
		panelTween.from = this.transform.localPosition;
		panelTween.Reset();
		panelTween.enabled = true;
		panelTween.eventReceiver = this.gameObject;
		
		panelTween.callWhenFinished = "FinishPanelShow";
	}
	
	public void FinishPanelShow()
	{
		if(closeButtonDispatcher != null)
		{
		}
		
	}
	
	public void HandleCloseButtonClick(GameObject sender)
	{
		showInfo(!isShowingInfo);
	
	}
	
	private string GetEnemyResourcePath (Definition unitDef)
    { 
		return "Prefabs/Creatures/Enemies/Units/" + unitDef.Key;
    }
	
	public GameObject EnemySpawn (string spawnName, Definition unitDef, Vector3 position)
    {
		
		string resourcePath = GetEnemyResourcePath(unitDef);
				
		GameObject unitObj = null;
		try
		{
			unitObj = (GameObject)Instantiate(Resources.Load(resourcePath, typeof(GameObject))); 
			unitObj.name = spawnName;
			
			// The copy is frozen, and its state machine and HUD are removed, so it stands still
			// and shows no bars.
			unitObj.GetComponentInChildren<Character>().TriggerFreezeUnit(true);
			unitObj.GetComponentInChildren<PlayMakerFSM>().enabled = false;
			
			unitObj.transform.position = position;
			unitObj.transform.localScale = new Vector3(0.4f, 0.4f, 0.001f);
			
			Destroy(unitObj.transform.Find("HUD").gameObject);
		}
		catch(System.ArgumentException e)
		{
			// Instantiate throws ArgumentException when the prefab failed to load; the unit type
			// and path are logged, and null is returned.
			Debug.Log("** EXCEPTION " + e.Message + "\n" + unitDef.AttributeMap["unitType"] + "\nResource load: " + resourcePath);
		}
		
		return unitObj;
    }
	

	
}
