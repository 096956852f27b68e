/*
 * Builds and runs the stage map. Awake reads the selected profile and calls Init, which forces PVE
 * mode, finds the current stage's overall level and builds the map through CreateMap. CreateMap
 * adds one button per positioned stage, walking dungeons in order until it reaches that level,
 * then joins consecutive points with stretched line sprites. Start scrolls to the current point
 * and either plays the reveal for a newly reached point or goes straight to its finish step. That
 * step shows a new-dungeon message or, at some levels, a rating request. The back, continue and
 * reward buttons and the Escape key hand off to the scene, popup and daily reward managers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Holoville.HOTween;

public class MapPanel : MonoBehaviour
{
	
	public		GameObject		linePrefabs;
	public		GameObject		pointPrefabs;
	
	public		GameObject		lineGroup;
	public		GameObject		pointGroup;
	
	/// <summary>
	/// Stage buttons in the order CreateMap adds them; the current one is read at index
	/// currentPoint-1.
	/// </summary>
	private	List<UIEnhancedImageButton>	pointList;
	/// <summary>
	/// Connecting lines: entry c runs from point c to point c+1, so there is one fewer line than
	/// points.
	/// </summary>
	private	List<UISprite>	lineList;
	
	const string POINT_CURRENT = "icon_current";
	const string POINT_PAST = "icon_past";
	
	UserProfileManager		userProfileMgr;
	UserProfile				userProfile;
	DungeonConfiguration config;
	
	[SerializeField]
	UIEnhancedImageButton lastPointSP;
	[SerializeField]
	UIEnhancedImageButton currentPointSP;
	[SerializeField]
	UIEnhancedImageButton growPointSP;
	
	/// <summary>
	/// The line leading into the current point, which the reveal animation grows.
	/// </summary>
	UISprite		lastLineSP;
	
	Transform				mapPanelTran;
	int						lastDungeon = 0;
	int						lastStage = 0;
	/// <summary>
	/// Overall stage level of the profile's current dungeon and stage. It must be at least 1 for
	/// the pointList lookups.
	/// </summary>
	int						currentPoint;
	int						totalLevel = 0;
	
	/// <summary>
	/// Read in Init only when the last stage exceeds 20.
	/// </summary>
	bool					comingSoon = false;
	
	[SerializeField]
	PVPAlert				pvpAlert;
	
	[SerializeField]
	UISprite				pvpArrow;
	
	[SerializeField]
	UIButtonEventDispatcher		rewardButton;
	
	[SerializeField]
	UIButtonEventDispatcher		backBtn;

	[SerializeField]
	UIButtonEventDispatcher		continueBtn;

	[SerializeField]
	UIDraggablePanel			mapDraggablePanel;

	public bool showLevels = false;
	public bool canSelectLevel = false;
	int lastTouchLevel = 0;
	
	/// <summary>
	/// Limits on the map panel's local y, used by the clamp in MovePanelToPoint.
	/// </summary>
	public static int	MAP_PANEL_START_Y = 360;
	public static int	MAP_PANEL_MAX_Y = 1790;
	
	
	void Awake()
	{
		config = Manager.DungeonConfig;
		
		userProfileMgr = Manager.UserProfileManager;
		userProfile = userProfileMgr.GetSelectedProfile();
		
		pointList = new List<UIEnhancedImageButton>();
		lineList = new List<UISprite>();
		
		
		Init();
	}
	
	void OnEnable()
	{
		// These subscriptions are paired with removals in OnDisable, so disabling and re-enabling
		// the panel does not stack duplicate handlers.
		if (backBtn != null)
		{
			backBtn.ClickHandler += HandleBackButtonClick;
		}
		
		if (continueBtn != null)
		{
			continueBtn.ClickHandler += HandleContinueButtonClick;
		}
		
		if (rewardButton != null)
		{
			rewardButton.ClickHandler += HandleRewardButtonClick;
		}
	}
	
	void OnDisable()
	{
		if (backBtn != null)
		{
			backBtn.ClickHandler -= HandleBackButtonClick;
		}
		
		if (continueBtn != null)
		{
			continueBtn.ClickHandler -= HandleContinueButtonClick;
		}
		
		if (rewardButton != null)
		{
			rewardButton.ClickHandler -= HandleRewardButtonClick;
		}
	}
	
	void HandleBackButtonClick( GameObject sender )
	{
		Manager.SceneManager.OnClickBack();
	}
	
	void HandleContinueButtonClick( GameObject sender )
	{
		Manager.SceneManager.OnClickContinue();
	}
	
	void HandleRewardButtonClick( GameObject sender )
	{
		Manager.DailyRewardManager.ShowDailyRewardPopup();
		// Hidden right after the popup opens. RefreshRewardButton shows it again on Start or after
		// an application pause if a reward is pending.
		rewardButton.gameObject.SetActiveRecursively( false );
	}
	
	void Update()
	{
		// Escape closes the topmost popup first and leaves the map only when no popup is showing.
		if( Input.GetKeyUp( KeyCode.Escape ) )
		{
			PopupManager popupMgr = Manager.PopupManager;
			if( popupMgr.IsShowing == true )
			{
				popupMgr.HideLastPopup();
			}
			else
			{
				Manager.SceneManager.OnClickBack();
			}
		}
	}
	
	private void Init()
	{
		Manager.UserProfileManager.GetSelectedProfile().GameMode = GamePlayMode.PVE;

		mapPanelTran = transform;
		lastDungeon = userProfile.GetLastDungeon();
		lastStage = userProfile.GetLastStage( lastDungeon );

		Definition dungeonDef = config.getDungeonSetting(userProfile.CurrentDungeon);

		currentPoint = config.GetStageLevel(userProfile.CurrentDungeon, userProfile.CurrentStage);
		
		// A last stage above 20 is clamped to 20, and only then is the current dungeon's
		// ComingSoon attribute read.
		if(lastStage>20)
		{
			if(dungeonDef.AttributeMap[ "ComingSoon" ] != null)
			{
				comingSoon = bool.Parse(dungeonDef.GetAttributeValue("ComingSoon"));
			}

			lastStage= 20;
		}
		
		CreateMap( userProfile.CurrentDungeon );
	}
	
	void Start()
	{
		Debug.Log("currentPoint - " + currentPoint);
		// Re-reads the current point that CreateMap already set, then scrolls the panel to it.
		currentPointSP = pointList[currentPoint-1];
		
		MovePanelToPoint( currentPointSP.transform.localPosition.y );

		// The reveal plays only when the current level is under 60 and the map now has more points
		// than LastMapPoint recorded. NewStageAnimationFinshed then stores the new count, so the
		// reveal plays once.
		if (currentPoint < 60 && userProfile.LastMapPoint < pointList.Count)
		{
			NewStageAnimation();
		}
		else
		{
			NewStageAnimationFinshed();
		}
		
		RefreshRewardButton();
	}
	
	void MovePanelToPoint( float pointY )
	{	
		float currentY = mapDraggablePanel.transform.localPosition.y;
		
		Debug.Log("currentY - " + currentY);
		Debug.Log("pointY - " + pointY);
		
		// Moving the panel to y = -pointY puts the point at the panel origin, and the clamp keeps
		// y between MAP_PANEL_START_Y and MAP_PANEL_MAX_Y. From y 360 with pointY -800, dy is 440
		// and y becomes 800. With pointY -2000, dy 1640 is cut to 1430 and y stops at 1790.
		float dy = -(currentY + pointY);
		
		if(dy > 0)
		{
			dy = Mathf.Min(dy, MAP_PANEL_MAX_Y - currentY);
		}
		
		if(dy < 0)
		{
			dy = Mathf.Max(dy, MAP_PANEL_START_Y-currentY);
		}
		
		mapDraggablePanel.MoveRelative(new Vector3(0, dy, 0) );
	}
	
	private void OnApplicationPause(bool pause)
	{
		RefreshRewardButton();
	}
	
	void RefreshRewardButton()
	{
		bool hasDailyReward = Manager.DailyRewardManager.HasDailyReward();
		
		// The button and its scale and alpha tweens are switched together, so the pulse runs only
		// while a reward is pending.
		rewardButton.gameObject.SetActiveRecursively( hasDailyReward );
		
		TweenScale tweenScale = rewardButton.GetComponent<TweenScale>();
		
		if( tweenScale != null )
		{
			tweenScale.enabled = hasDailyReward;
		}
		
		TweenAlpha tweenAlpha = rewardButton.GetComponentInChildren<TweenAlpha>();
		
		if (tweenAlpha != null)
		{
			tweenAlpha.enabled = hasDailyReward;
		}
	}
	
	private void NewStageAnimation()
	{
		// Hides the current point and its label so they can fade in.
		currentPointSP.target.alpha = 0;
		currentPointSP.lable.enabled = false;
		
		if(lastPointSP && lastLineSP)
		{
			// The last line grows from a sliver to its laid-out scale, starting after 1 s and
			// lasting 0.5 s. The point's fade below starts at 1.5 s to follow it, or at 0.5 s when
			// there is no previous point.
			TweenScale lastLineSPTween = lastLineSP.gameObject.AddComponent<TweenScale>();
			
			lastLineSPTween.from = new Vector3(0.01f,10,1);
			lastLineSPTween.to = lastLineSP.cachedTransform.localScale;
			
			lastLineSPTween.delay = 1;
			lastLineSPTween.duration = 0.5f;
			
			lastLineSPTween.method = UITweener.Method.EaseInOut;
			
			lastLineSPTween.style = UITweener.Style.Once;
			lastLineSPTween.Reset();
		}
		
		currentPointSP.target.spriteName = POINT_CURRENT;
		
		currentPointSP.normalSprite = POINT_CURRENT;
		currentPointSP.pressedSprite = POINT_CURRENT;
		currentPointSP.hoverSprite = POINT_CURRENT;

		TweenColor t = currentPointSP.target.gameObject.AddComponent<TweenColor>();
		
		t.from = new Vector4(1,1,1,0);
		
		t.to = Vector4.one;
		t.delay = lastPointSP == null ? 0.5f : 1.5f;
		t.duration = 0.5f;
		
		t.method = UITweener.Method.EaseInOut;
		
		t.style = UITweener.Style.Once;
		
		// The tween calls NewStageAnimationFinshed by name when it ends, so renaming that method
		// stops everything that follows the reveal.
		t.eventReceiver = this.gameObject;
		t.callWhenFinished = "NewStageAnimationFinshed";
		
		t.Reset();
	}
	
	
	private void NewStageAnimationFinshed()
	{
		userProfile.LastMapPoint = pointList.Count;
		
		currentPointSP.lable.enabled = true;

		Debug.Log("lastDungeon:" + lastDungeon + " UnlockNotif:" + userProfile.UnlockNotificationDungeon );
		
		// A last dungeon past the one last announced gets the new-dungeon message; otherwise the
		// rating popup may show.
		if( lastDungeon > userProfile.UnlockNotificationDungeon )
		{
			ShowNewDungeonMessage();
		}
		else
		{
			DisplayRatingPopup();
		}
	}

	void ShowNewDungeonMessage()
	{
		Localization loc = Localization.instance;
		
		Hashtable param = new Hashtable();
		param.Add("Title", loc.Get( config.getDungeonSetting( lastDungeon ).GetAttributeValue( "DisplayName" ) ));
		param.Add("Message", loc.Get( "txt_NewDungeonMsg" ));
		param.Add("CancelButtonVisible", "False");
		param.Add("CloseButtonVisible", "false");
		Manager.PopupManager.ShowPopup( PopupType.Message, ConfirmUnlockDungeon, param );
		
		// Recording the announced dungeon keeps the message from repeating. A coming-soon dungeon
		// is left unrecorded, so its message shows again on the next visit.
		if( comingSoon == false )
		{
			userProfile.UnlockNotificationDungeon = lastDungeon;
			userProfile.SaveUserProfile();
		}
	}
	
	public void ConfirmUnlockDungeon(PopupResponse response)
	{
		// The message is the only way on: once it is closed, by its button or by Escape, the map moves there.
		if( response == PopupResponse.FinishHide && lastDungeon != userProfile.CurrentDungeon )
		{
			LoadNextDungeon( lastDungeon );
		}
	}
	
	void LoadNextDungeon(int nextDungeon)
	{
		// The profile is saved at stage 1 of the new dungeon before the scene loads, so the
		// rebuilt map's Init reads the new dungeon.
		userProfile.CurrentDungeon = nextDungeon;
		userProfile.CurrentStage = 1;
		userProfile.SaveUserProfile();
		Manager.SceneManager.LoadSceneWithLoadingScreen( Scene.Map );
	}
	
	void OnGUI2()
	{
		string showLevelButtonText;
		if(showLevels == false)
		{
			showLevelButtonText = "Shows Levels";	
		}
		else
		{
			showLevelButtonText = "Hide Levels";
		}
		
		
		if(GUI.Button(new Rect(150, 10, 150, 30), "PointPos"))
        {
           	PrintPos();
        }
		
		if(GUI.Button(new Rect(300, 10, 150, 30), "ResetLine"))
        {
           	ResetLine();
        }
		
		if(GUI.Button(new Rect(Screen.width / 2 + 10, 10, 150, 30), showLevelButtonText))
        {
           	showLevels = !showLevels;
        }
		
		if(showLevels == false)
		{
			return;
		}
		
		Vector2 anchor = new Vector2((Screen.width / 2) - 225, 50);
		GUI.Label(new Rect(110, 10, 200, 20), "Dungeon :" + (userProfile.CurrentDungeon + 1) );
		
		if((userProfileMgr != null) && (userProfileMgr.GetSelectedHero() != null))
		{
			GUI.Label(new Rect((Screen.width) - 150, 10, 200, 20), "Selected Hero:" + userProfileMgr.GetSelectedHero());
		}
		
		if(lastTouchLevel != -1)
		{
			GUI.Label(new Rect(Screen.width / 2 - 150, 10, 150, 40), "Confirm to level " + lastTouchLevel + "?\ntap again to confirm" );
		}
		
		totalLevel = Manager.LevelConfig.DefParser.GetTotalChildren();
		
		
		
		int totalDungeons = Manager.DungeonConfig.GetTotalDungeons();
		
		for(int i=0; i<totalDungeons; i++) 
		{
			Definition dungeonDef = Manager.DungeonConfig.getDungeonSetting(i+1);
			Definition levelConfigDef = dungeonDef.ChildObjectMap["levelConfig"] as Definition;
			
			if(levelConfigDef!=null)
			{
				int j = 0;
				for(int k=1; k<levelConfigDef.AttributeMap.Keys.Count+1; k++)
				{
					int levelIndex = int.Parse((string)levelConfigDef.AttributeMap[k.ToString()]);
					
					if(GUI.Button(new Rect(anchor.x + 45*(j%10), anchor.y + 45*((j/10)+(i*2)), 40, 40),"Lv " + levelIndex ))
					{
						userProfile.CurrentDungeon = i+1;
						userProfile.CurrentStage= k;
						lastTouchLevel = levelIndex;
						
						userProfileMgr.GetSelectedProfile().SaveUserProfile();
					}
					
					
					j++;
					
				}
			
			}
		}
	}
	
	private void DisplayRatingPopup()
	{
		UserProfileManager profileManager = Manager.UserProfileManager;
		// A percentage of 0 turns the rating request off; PressRatingPopup sets it to 0.
		if( profileManager.RatingPopupPercentage == 0 )
		{
			return;
		}

		UserProfile profile = profileManager.GetSelectedProfile();

		int level = Manager.DungeonConfig.GetStageLevel( profile.CurrentDungeon, profile.CurrentStage );
		
		Localization loc = Localization.instance;
		
		Debug.Log( "DisplayRatingPopup - " + profileManager.RatingPopupPercentage );
		Debug.Log( "DisplayRatingPopup - " + level );
		
		// Only levels 5, 10 and 15 can ask, each with the chance RatingPopupPercentage, checked
		// against a uniform draw in [0,1].
		switch( level )
		{
			case 5:
			case 10:
			case 15:
				float random = Random.Range( 0f, 1f );
				
				if( random < profileManager.RatingPopupPercentage )
				{
					Debug.Log( "DisplayRatingPopup - Popup" );
					
					Hashtable param = new Hashtable();
					param.Add("Title", " ");
					param.Add("Message", loc.Get( "txt_askRatingMsg" ));
					param.Add("ConfirmButtonLabel", " ");
					param.Add("CancelButtonLabel", " ");
					
					param.Add("CloseButtonVisible", "false");
					param.Add("PopupIcon", "icon_caution");
					
					Manager.PopupManager.ShowPopup( PopupType.Message, PressRatingPopup, param );
				}
				break;
		}
	}
	
	public void PressRatingPopup( PopupResponse response )
	{
		UserProfileManager profileManager = Manager.UserProfileManager;
		
		switch( response )
		{
			case PopupResponse.Confirm:
				// Accepting stops all future requests and opens the store page. On the Google
				// store, a non-English device locale is added as a language parameter.
				profileManager.RatingPopupPercentage = 0;
				
				if( Manager.CurrentStore == System.Enum.GetName( typeof( Manager.Store ), Manager.Store.Google ))
				{
					string language = LocaleManager.DeviceLocale();
					if( language == "en" )
					{
						Application.OpenURL("market://details?id=com.example.mapgame&reviewId=0");
					}
					else
					{
						Application.OpenURL("market://details?id=com.example.mapgame&reviewId=0&hl=" + language);	
					}

				}
				else
				{
					Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.mapgame");
				}
				break;
				
			case PopupResponse.Cancel:
			case PopupResponse.Close:
				UserProfile profile = profileManager.GetSelectedProfile();
				
				// Declining halves the chance and drops it to 0 once it is below 0.25. From 1.0 it
				// goes to 0.5, then 0.25, then 0.125, which becomes 0, so three declines end the
				// requests.
				profileManager.RatingPopupPercentage *= 0.5f;
				
				if( profileManager.RatingPopupPercentage < 0.25f )
				{
					profileManager.RatingPopupPercentage = 0;
				}
				break;
		}
		
	}
	
	public void CreateMap(int dungeonID)
	{
		
		// Existing points and lines are destroyed first, so a second call rebuilds the map instead
		// of adding to it.
		if( pointList.Count > 0 )
		{
			foreach( UIEnhancedImageButton point in pointList )
			{
				Destroy( point.gameObject );
			}
			pointList.Clear();
			
			Debug.Log("Clear :pointList");
		}
		
		if( lineList.Count > 0 )
		{
			foreach( UISprite line in lineList )
			{
				Destroy( line.gameObject );
			}
			lineList.Clear();
			
			Debug.Log("Clear :lineList");
		}
		
		
		bool isLastStageReach = false;
		int dungeonIndex = 0;
		
		// Walks dungeons from 1 upward and stops once pointList holds currentPoint entries. The
		// map therefore shows every positioned stage up to the current one, across earlier
		// dungeons.
		while(!isLastStageReach )
		{
			Definition stagePointDefinition = config.GetStagePointDefinition(dungeonIndex+1);
			
			for(int i = 0; i < stagePointDefinition.AttributeMap.Count; i++)
			{
				UIEnhancedImageButton tempPoint = NGUITools.AddChild(pointGroup, pointPrefabs).GetComponent<UIEnhancedImageButton>();
				
				tempPoint.name = "MapPoint-" + Manager.DungeonConfig.GetStageLevel( dungeonIndex+1, i+1 );
				
				tempPoint.lable.text = "" + Manager.DungeonConfig.GetStageLevel( dungeonIndex+1, i +1 );
				
				tempPoint.collider.enabled = false;
				tempPoint.lable.enabled = true;
				
				tempPoint.target.spriteName = POINT_PAST;
				
				tempPoint.normalSprite = POINT_PAST;
				tempPoint.pressedSprite = POINT_PAST;
				tempPoint.hoverSprite = POINT_PAST;
				
				tempPoint.target.MakePixelPerfect();
				
				tempPoint.transform.localScale = Vector3.one;
				
				tempPoint.target.MakePixelPerfect();
				
				
				// Positions are looked up by 1-based stage number as an "x,y" string.
				string stageGeoLoc = stagePointDefinition.AttributeMap["" + (i + 1) ] as string;
				
				
				
				// A stage with no position is skipped and its button object destroyed, as it stays
				// outside pointList.
				if( string.IsNullOrEmpty( stageGeoLoc ))
				{
					Destroy( tempPoint.gameObject );
					continue;
				}
				
				string[] stagePosition = stageGeoLoc.Split(',');
				// Parsing uses the invariant culture, so decimals read the same under any device
				// locale. Text that does not split into exactly two parts keeps the prefab's
				// position.
				if(stagePosition.Length == 2)
				{
					tempPoint.transform.localPosition = new Vector3((float.Parse(stagePosition[0], CultureInfo.InvariantCulture)), (float.Parse(stagePosition[1], CultureInfo.InvariantCulture)), 0);
				}
				
				tempPoint.target.depth = 2;
				
				pointList.Add(tempPoint);
				
				// Points take clicks only if canSelectLevel was set before CreateMap ran;
				// otherwise their colliders stay off.
				if( canSelectLevel == true )
				{
					tempPoint.collider.enabled = canSelectLevel;

					UIButtonEventDispatcher buttonEventDispatcher = tempPoint.GetComponent<UIButtonEventDispatcher>();
					buttonEventDispatcher.ClickHandler += HandleMapPointClick;
				}
				
				if(pointList.Count >= currentPoint)
				{
					isLastStageReach = true;
					break;
				}
				
			}
			dungeonIndex += 1;
		
		}
		
		
		// Relies on the loop having stopped with exactly currentPoint entries.
		currentPointSP = pointList[currentPoint-1];
		
		currentPointSP.target.spriteName = POINT_CURRENT;
		
		currentPointSP.normalSprite = POINT_CURRENT;
		currentPointSP.pressedSprite = POINT_CURRENT;
		currentPointSP.hoverSprite = POINT_CURRENT;
		
		currentPointSP.target.MakePixelPerfect();
		
		
		if(pointList.Count > 1)
		{
			// Since the list ends at the current point, the entry before it is the previous stage,
			// where the reveal's line starts.
			lastPointSP = pointList[currentPoint-2];
		}
		
		
		
		for(int c=0;c<pointList.Count-1;c++)
		{
			// Each line is placed at point c with a left pivot and stretched along x to the
			// distance to point c+1, with y scale fixed at 10. It is then rotated by the atan2 of
			// the offset. From (0,0) to (30,40), the line is 50 wide and turned 53.13 degrees.
			UISprite tempLine = NGUITools.AddChild(lineGroup, linePrefabs).GetComponent<UISprite>();
			
			tempLine.name = "MapLine" + c;
			tempLine.pivot = UIWidget.Pivot.Left;
			
			tempLine.cachedTransform.localPosition = pointList[c].transform.localPosition;
			
			float wide = Vector3.Distance( pointList[c].transform.localPosition, pointList[c+1].transform.localPosition );
				
			tempLine.cachedTransform.localScale = new Vector3( wide, 10, 1 );
			
			
			float dx = pointList[c+1].transform.localPosition.x - pointList[c].transform.localPosition.x;
			float dy = pointList[c+1].transform.localPosition.y - pointList[c].transform.localPosition.y;
			
			float rotation = Mathf.Atan2(dy, dx) *(180 / Mathf.PI);
			
			tempLine.cachedTransform.localRotation = Quaternion.Euler( new Vector3(0, 0, rotation));
			
			tempLine.depth = 0;
			
			
			lineList.Add(tempLine);
		}
		
		if( lineList.Count > 0 )
		{
			// The last line is the one that ends at the current point.
			lastLineSP = lineList[lineList.Count - 1];
		}
	}
	
	public void ResetLine()
	{
		// Recomputes position, length and angle of the existing lines after points move. lineList
		// must hold at least pointList.Count - 1 entries.
		for(int i=0;i<pointList.Count-1;i++)
		{
			UISprite tempLine = lineList[i];
			
			tempLine.pivot = UIWidget.Pivot.Left;
			
			tempLine.cachedTransform.localPosition = pointList[i].transform.localPosition;
			
			float wide = Vector3.Distance( pointList[i].transform.localPosition, pointList[i+1].transform.localPosition );
				
			tempLine.cachedTransform.localScale = new Vector3( wide, 10, 1 );
			
			
			float dx = pointList[i+1].transform.localPosition.x - pointList[i].transform.localPosition.x;
			float dy = pointList[i+1].transform.localPosition.y - pointList[i].transform.localPosition.y;
			
			float rotation = Mathf.Atan2(dy, dx) *(180 / Mathf.PI);
			
			tempLine.cachedTransform.localRotation = Quaternion.Euler( new Vector3(0, 0, rotation));
		}
	}
	
	void HandleMapPointClick( GameObject sender )
	{
		MovePanelToPoint( sender.transform.localPosition.y );
		
		// The label holds the level number set in CreateMap; the parsed value is only logged.
		int pointId = int.Parse( sender.GetComponentInChildren<UILabel>().text );
		
		Debug.Log( "HandleMapPointClick pointId : " + pointId );
	}
	
	public void PrintPos()
	{
		string output = "<object name=\"pointPositions\" id=\"1\">\n";
		for(int i = 0; i < pointList.Count; i++)
		{
			output += "\t<attribute name=\"" + (i + 1 - ((i/20) * 20)) + "\" value=\"" + Mathf.FloorToInt(pointList[i].transform.localPosition.x )+","+ Mathf.FloorToInt(pointList[i].transform.localPosition.y) + "\" />\n";
		}
		output += "</object>";
		Debug.Log("level postion config for dungeon" + userProfile.CurrentDungeon.ToString("000") + " :\n" + output);
		
	}
}
