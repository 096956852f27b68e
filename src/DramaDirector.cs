/*
 * Runs scripted storyboard shots during play: StartShot loads a shot's actions and pauses MP
 * generation, then SetupAction runs them in index order. Each action moves on through
 * EndActionHandler, either at once or when an actor FSM or a dialog calls back. Actors are driven
 * by an FSM built from actorFSMPrefab and are kept in actorFSMDict by actor ID for later actions.
 * After the last action EndShot resumes MP and, if the shot defines a checking, waits for one game
 * event before the cut handlers run; beforeChecking tells EndShot which stage it is in. Item
 * quantities that a shot changes are restored on level load or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DramaDirector : MonoBehaviour
{
    /// <summary>
    /// Callbacks run when a shot finishes, after any checking; StartShot adds to it,
    /// RemoveOnCutHandler removes from it, and Awake and level loads clear it. EndShot does not
    /// clear it, so a handler stays subscribed for later shots until it is removed.
    /// </summary>
    public event GameDelegate.VoidDelegate onCutHandler;

    int        currentShotID;
    /// <summary>
    /// Index into actionList of the action being run; EndActionHandler moves it on by one.
    /// </summary>
    int        currentActionID;
    Definition shotDif;
    List<Definition> actionList;
    /// <summary>
    /// Maps actor ID to the FSM that drives that actor in this shot. An entry whose FSM object was
    /// destroyed compares equal to null through Unity's overloaded ==, and SetupAction,
    /// SetupChecking and EndShot read that as an actor that fell.
    /// </summary>
    Dictionary<string, PlayMakerFSM> actorFSMDict;
    UnitManager      unitManager;
    DropItemsManager dropItemsManager;
    MPGenerator      mPGenerator;
    PlayMakerFSM gameCoreFSM;
    GameObject   gameCore;
    CameraMove   cameraMove;

    [SerializeField]
    private GameObject actorFSMPrefab;
    [SerializeField]
    private GameObject dummyColliderPrefab;

    /// <summary>
    /// The shot's 'checking' child definition; SetupChecking reads the checking's type, target and
    /// value from this field.
    /// </summary>
    private Definition  checkingDef;
    /// <summary>
    /// Root object of the actor that the checking watches; the hit and death handlers clear it
    /// after they unsubscribe.
    /// </summary>
    private GameObject  checkingTarget;
    private GameObject  dummyCollider;
    /// <summary>
    /// Button object the checking subscribed to, kept so that its handler can unsubscribe from the
    /// same component.
    /// </summary>
    private GameObject  checkingButtonObject;
    private Character   summonUnit;
    /// <summary>
    /// Item from the last DROP action; a PICK_ITEM checking subscribes to its pick event.
    /// </summary>
    private Item        dropedItem;
    /// <summary>
    /// Kind of the active checking. Every checking handler returns early unless its kind matches,
    /// so a handler still subscribed from a checking of another kind cannot end the shot.
    /// </summary>
    private CHECKING_TYPE   currentYype;
    private double      origMpRate;
    private HintsPopup  hintsPopup;
    /// <summary>
    /// True while a shot's actions run. The checking handlers set it false before calling EndShot,
    /// so EndShot finishes instead of setting up the checking again, and EndShot then sets it back
    /// to true.
    /// </summary>
    private bool        beforeChecking = true;

    /// <summary>
    /// Item key to the profile quantity before the first change made by an ITEM setup, so
    /// ResetItemQty can put it back.
    /// </summary>
    Dictionary<string, int> origItemQty;

    public void Awake()
    {
        actorFSMDict = new Dictionary<string, PlayMakerFSM>();
        onCutHandler = null;
        FindGameCore();
    }

    /// <summary>
    /// On each scene load the actor table and the cut handlers start empty; GameCore references are
    /// refreshed only in the PlayGame scene, and item quantities changed by shots are restored.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        actorFSMDict = new Dictionary<string, PlayMakerFSM>();
        onCutHandler = null;
        if (Manager.SceneManager.CurrentScene == Scene.PlayGame)        FindGameCore();
        ResetItemQty();
    }

    void OnApplicationQuit()
    {
        // Restores item quantities, so the profile ends with the quantities it had before the
        // shots changed them.
        ResetItemQty();
    }

    /// <summary>
    /// Writes each recorded original quantity back into the selected profile, then empties the
    /// record so that a later shot records afresh. Example: a profile with 3 of an item gains 2
    /// twice; the record holds 3, the profile holds 7, and this sets the profile back to 3.
    /// </summary>
    public void ResetItemQty()
    {
        if (origItemQty != null && (origItemQty.Count > 0))
        {
            foreach (var key in origItemQty.Keys)
            {
                Manager.UserProfileManager.GetSelectedProfile().InGameItemQty[key] = origItemQty[key];
            }
            origItemQty.Clear();
        }
    }

    /// <summary>
    /// Caches the managers, the GameCore FSM and the camera mover from the scene; StartShot and the
    /// actions use these references, so they need the object named GameCore to have been found.
    /// </summary>
    void FindGameCore()
    {
        gameCore = GameObject.Find("GameCore");
        if (gameCore)
        {
            unitManager       = gameCore.GetComponent<UnitManager>();
            dropItemsManager  = gameCore.GetComponent<DropItemsManager>();
            mPGenerator       = gameCore.GetComponent<MPGenerator>();
            gameCoreFSM       = gameCore.GetComponent<PlayMakerFSM>();
            origMpRate        = mPGenerator.GenMPRate;
        }
        // The camera mover is looked up separately, and only when a main camera exists.
        if (Camera.mainCamera != null)
        {
            cameraMove = Camera.mainCamera.GetComponent<CameraMove>();
        }
    }

    /// <summary>
    /// Begins shot pShotID: endShotHandler joins the cut handlers, the MP generator's timer is
    /// turned off until EndShot, and action 0 starts at once.
    /// </summary>
    public void StartShot(int pShotID, GameDelegate.VoidDelegate endShotHandler)
    {
        Debug.Log("StartShot - "+pShotID);
        currentShotID = pShotID;
        onCutHandler +=  endShotHandler;

        shotDif    = Manager.StoryboardConfig.GetShotDefinition(pShotID);
        actionList = Manager.StoryboardConfig.GetShotActionList(pShotID);
        mPGenerator.TriggerTimer = false;
        SetupAction(0);
    }

    /// <summary>
    /// Called after the last action, and again once the checking is met. On the first pass with a
    /// 'checking' child it sets up the checking and returns without running the cut handlers.
    /// Otherwise it runs the cut handlers, drops table entries whose FSM was destroyed, keeps live
    /// ones for later shots, and points the camera back at the hero's root object.
    /// </summary>
    void EndShot()
    {
        // MP generation resumes on both passes, so it also runs while the checking waits.
        mPGenerator.TriggerTimer = true;
        if (beforeChecking && shotDif.ChildObjectMap.ContainsKey("checking"))
        {
            checkingDef = (Definition)shotDif.ChildObjectMap["checking"];
            SetupChecking(checkingDef);
        }
        else
        {
            beforeChecking = true;
            if (onCutHandler != null)   onCutHandler();
            // Keys are gathered first because a Dictionary cannot be changed while its keys are
            // being enumerated.
            List<string> removeKey = new List<string>();
            foreach (string key in actorFSMDict.Keys)
            {
                if (actorFSMDict[key] == null)
                {
                    removeKey.Add(key);
                }
                else
                {
                    Debug.Log("DramaDirector EndShot actorFSMDict - keep ref -"+key);
                }
            }
            foreach (string key in removeKey)
            {
                if (actorFSMDict[key] != null)
                {
                    Destroy(actorFSMDict[key].gameObject);
                }
                actorFSMDict.Remove(key);
            }

            // The hero's parent is the same root object that the actor FSMs use as 'root'.
            cameraMove.ChangeTarget(unitManager.SummonedHero.transform.parent.gameObject);
        }
    }

    #region Drop Check

    /// <summary>
    /// Spawns the item with this key at pos through the drop manager and keeps it in dropedItem for
    /// a PICK_ITEM checking.
    /// </summary>
    void DropItem(string key, Vector3 pos)
    {
        Definition itemDef = Manager.ItemConfig.GetDefinitionByInternalKey(key);
        dropedItem = dropItemsManager.LoadItem(itemDef).GetComponent<Item>();
        dropedItem.SetAppearTime(10000f);
        dropedItem.gameObject.transform.position = pos;
    }

    /// <summary>
    /// Adds qty to the profile quantity of the item on every slot button with index btnIndex and
    /// refreshes that button. The quantity before the first change is recorded once per key, so
    /// repeated adds still restore to the starting value.
    /// </summary>
    void AddItemToButton(int btnIndex, int qty)
    {
        if (origItemQty == null) origItemQty = new Dictionary<string, int>();

        SlotItemButton[] buttons = gameCore.GetComponent<InGameObjectCollector>().slotItemGroup.GetComponentsInChildren<SlotItemButton>();
        foreach (SlotItemButton button in buttons)
        {
            if (button.buttonIndex == btnIndex)
            {
                if (!origItemQty.ContainsKey(button.ItemKey))
                {
                    origItemQty.Add(button.ItemKey, Manager.UserProfileManager.GetSelectedProfile().InGameItemQty[button.ItemKey]);
                }
                Manager.UserProfileManager.GetSelectedProfile().InGameItemQty[button.ItemKey] += qty;
                Definition def = Manager.ItemConfig.GetDefinitionByInternalKey(button.ItemKey);
                button.SetupButton(def);
            }
        }
    }

    #endregion

    #region SETUP CHECKING
    /// <summary>
    /// Shows, updates or hides the hints popup as SetupAction does, reads the checking from
    /// checkingDef, then subscribes one handler for the chosen kind. targetValue is an x offset for
    /// MOVE and a button index for the button kinds. When the target is not in the actor table, the
    /// error is logged and nothing is subscribed.
    /// </summary>
    void SetupChecking(Definition def)
    {
        if (def.AttributeMap["hints"] != null)
        {
            if (hintsPopup)
            {
                hintsPopup.SetupUI(Manager.PopupConfig.GetPopupSettingHash(def.GetAttributeValue("hints")));
            }
            else
            {
                hintsPopup = (HintsPopup)Manager.PopupManager.ShowPopup(Manager.PopupConfig.GetPopupSettingHash(def.GetAttributeValue("hints")));
            }
        }
        else if (hintsPopup)
        {
            Manager.PopupManager.HidePopup(hintsPopup.showTicket);
        }

        // Enum.Parse is called with ignoreCase true, so 'move' and 'MOVE' both pick MOVE.
        currentYype = (CHECKING_TYPE)System.Enum.Parse(typeof(CHECKING_TYPE), checkingDef.GetAttributeValue("checkingType"), true);
        string targetName = checkingDef.GetAttributeValue("target");
        float  targetVal  = float.Parse(checkingDef.GetAttributeValue("targetValue"));

        if (!actorFSMDict.ContainsKey(targetName))
        {
            Debug.LogError ("DramaDirector SetupChecking - config setting error : target not find");
            return;
        }
        else if (actorFSMDict[targetName] == null)
        {
            // The target fell during the shot, so the hit or the fall it waits for has come.
            beforeChecking = false;
            EndShot();
            return;
        }
        else
        {
            checkingTarget = actorFSMDict[targetName].FsmVariables.GetFsmGameObject("root").Value;
        }

        switch (currentYype)
        {
            // Places a trigger beside the target in the same parent space, offset by targetVal on
            // x. Example: a target at local x 2 with targetValue 5 puts the trigger at x 7; the
            // shot ends when the target's character enters it.
            case CHECKING_TYPE.MOVE:
                dummyCollider = (GameObject)Instantiate(dummyColliderPrefab);
                PhysicsEventDispatcher dispatcher = dummyCollider.GetComponent<PhysicsEventDispatcher>();
                dispatcher.transform.parent = checkingTarget.transform.parent;
                dispatcher.transform.localPosition = checkingTarget.transform.localPosition + new Vector3(targetVal, 0, 0);
                dispatcher.TriggerEnterHandler += HandleAllyTriggerEnter;
                break;

            case CHECKING_TYPE.SKILL_READY:
                SkillButton[] skillButtons = gameCore.GetComponent<InGameObjectCollector>().skillGroup.GetComponentsInChildren<SkillButton>();
                foreach (SkillButton skillButton in skillButtons)
                {
                    // The float is truncated to int, so a targetValue of 1 or 1.0 picks the button
                    // whose spIndex is 1.
                    if (skillButton.spIndex == (int)targetVal)
                    {
                        checkingButtonObject = skillButton.gameObject;
                        skillButton.skillReadyHandler += HandleSkillReady;
                    }
                }
                break;

            case CHECKING_TYPE.SKILL_USED:
                SkillButton[] usedbuttons = gameCore.GetComponent<InGameObjectCollector>().skillGroup.GetComponentsInChildren<SkillButton>();
                foreach (SkillButton activeButton in usedbuttons)
                {
                    if (activeButton.spIndex == (int)targetVal)
                    {
                        checkingButtonObject = activeButton.gameObject;
                        activeButton.skillActivedHandler += HandleSkillActived;
                    }
                }
                break;

            // DEAD and HIT listen on the target's Character, and their handlers unsubscribe before
            // ending the shot.
            case CHECKING_TYPE.DEAD:
                checkingTarget.GetComponentInChildren<Character>().unitDeadEvent += HandleUnitDead;
                break;

            case CHECKING_TYPE.HIT:
                checkingTarget.GetComponentInChildren<Character>().dealDamageDelegate += HandleHitTargetDelegate;
                break;

            case CHECKING_TYPE.SUMMON_READY:
                SummonButton[] summonButtons = gameCore.GetComponent<InGameObjectCollector>().summonGroup.GetComponentsInChildren<SummonButton>();
                foreach (SummonButton summonButton in summonButtons)
                {
                    if (summonButton.summonIndex == (int)targetVal)
                    {
                        checkingButtonObject = summonButton.gameObject;
                        summonButton.summonReadyHandler += HandleSummonReady;
                    }
                }
                break;

            case CHECKING_TYPE.SUMMON_USED:
                SummonButton[] summonUsedButtons = gameCore.GetComponent<InGameObjectCollector>().summonGroup.GetComponentsInChildren<SummonButton>();
                foreach (SummonButton summonedButton in summonUsedButtons)
                {
                    if (summonedButton.summonIndex == (int)targetVal)
                    {
                        checkingButtonObject = summonedButton.gameObject;
                        summonedButton.summonHandler += HandleSummonedUnit;
                    }
                }
                break;

            case CHECKING_TYPE.PICK_ITEM:
                // dropedItem is set by an earlier DROP action; without one the error is logged and
                // no checking is set.
                if (dropedItem == null)
                {
                    Debug.LogError("DramaDirector SetupChecking - config setting error : drop item not find");
                    return;
                }
                else
                {
                    dropedItem.itemPickEvent += HandleDropedItemitemPickEvent;
                }
                break;

            case CHECKING_TYPE.USE_ITEM:
                SlotItemButton[] slotItemButtons = gameCore.GetComponent<InGameObjectCollector>().slotItemGroup.GetComponentsInChildren<SlotItemButton>();
                foreach (SlotItemButton itemButton in slotItemButtons)
                {
                    if (itemButton.buttonIndex == (int)targetVal)
                    {
                        checkingButtonObject = itemButton.gameObject;
                        itemButton.slotItemHandler += HandleItemUsed;
                    }
                }
                break;

            // MP_UPGRADE ignores targetValue and watches the single MP button.
            case CHECKING_TYPE.MP_UPGRADE:
                checkingButtonObject = gameCore.GetComponent<InGameObjectCollector>().mpButtonObject;
                checkingButtonObject.GetComponent<MPButton>().mpLevelUpHandler += HandleMpLevelUp;
                break;
        }
    }

    /// <summary>
    /// The currentYype guard keeps this handler from ending a shot whose checking is of another
    /// kind.
    /// </summary>
    void HandleDropedItemitemPickEvent(Item sender)
    {
        if (currentYype != CHECKING_TYPE.PICK_ITEM) return;
        beforeChecking = false;
        EndShot();
    }

    /// <summary>
    /// Runs when the target's Character raises dealDamageDelegate; it unsubscribes first, so one
    /// event ends one checking.
    /// </summary>
    void HandleHitTargetDelegate()
    {
        if (currentYype != CHECKING_TYPE.HIT) return;
        if (checkingTarget)
        {
            checkingTarget.GetComponentInChildren<Character>().dealDamageDelegate -= HandleHitTargetDelegate;
        }
        checkingTarget = null;
        beforeChecking = false;
        EndShot();
    }

    void HandleUnitDead(object sender)
    {
        Debug.Log ("HandleUnitDead");
        if (currentYype != CHECKING_TYPE.DEAD) return;
        if (checkingTarget)
        {
            checkingTarget.GetComponentInChildren<Character>().unitDeadEvent -= HandleUnitDead;
        }
        checkingTarget = null;
        beforeChecking = false;
        EndShot();
    }

    /// <summary>
    /// Only a character whose parent is the checking target's root counts; other characters are
    /// ignored. The trigger object is destroyed before the shot ends.
    /// </summary>
    void HandleAllyTriggerEnter(Collider other)
    {
        if (currentYype != CHECKING_TYPE.MOVE) return;
        Character unit = other.attachedRigidbody.GetComponent<Character>();
        if (unit == null)
        {
            return;
        }
        if (checkingTarget == unit.transform.parent.gameObject)
        {
            Debug.Log("dummyColliderPrefab HandleAllyTriggerEnter - "+unit.transform.parent.name);
            DestroyObject(dummyCollider);
            dummyCollider = null;
            beforeChecking = false;
            EndShot();
        }
    }

    /// <summary>
    /// The button handlers share one pattern: check the kind, unsubscribe from the stored button,
    /// mark the checking met and end the shot.
    /// </summary>
    void HandleSkillReady(int spIndex)
    {
        Debug.Log("DramaDirector HandleSkillReadyEnter - isReady");
        if (currentYype != CHECKING_TYPE.SKILL_READY) return;
        checkingButtonObject.GetComponent<SkillButton>().skillReadyHandler -= HandleSkillReady;
        beforeChecking = false;
        EndShot();
    }

    void HandleSkillActived(int spIndex)
    {
        Debug.Log("DramaDirector HandleSkillActived - isReady");
        if (currentYype != CHECKING_TYPE.SKILL_USED) return;
        checkingButtonObject.GetComponent<SkillButton>().skillActivedHandler -= HandleSkillActived;
        beforeChecking = false;
        EndShot();
    }

    void HandleSummonReady(int summonIndex)
    {
        Debug.Log("DramaDirector HandleSummonReady - isReady");
        if (currentYype != CHECKING_TYPE.SUMMON_READY) return;
        checkingButtonObject.GetComponent<SummonButton>().summonReadyHandler -= HandleSummonReady;
        beforeChecking = false;
        EndShot();
    }

    void HandleSummonedUnit(GameObject unitGameObject)
    {
        Debug.Log("DramaDirector HandleSummonReady - isReady");
        if (currentYype != CHECKING_TYPE.SUMMON_USED) return;
        // Keeps the summoned character so that a later action with actor ID SUMMON can drive it.
        summonUnit = unitGameObject.GetComponentInChildren<Character>();
        checkingButtonObject.GetComponent<SummonButton>().summonHandler -= HandleSummonedUnit;
        beforeChecking = false;
        EndShot();
    }

    void HandleItemUsed(string key)
    {
        Debug.Log("DramaDirector HandleItemUsed - isReady");
        if (currentYype != CHECKING_TYPE.USE_ITEM) return;
        checkingButtonObject.GetComponent<SlotItemButton>().slotItemHandler -= HandleItemUsed;
        beforeChecking = false;
        EndShot();
    }

    void HandleMpLevelUp()
    {
        Debug.Log("DramaDirector HandleMpLevelUp - isReady");
        if (currentYype != CHECKING_TYPE.MP_UPGRADE) return;
        checkingButtonObject.GetComponent<MPButton>().mpLevelUpHandler -= HandleMpLevelUp;
        beforeChecking = false;
        EndShot();
    }

    #endregion
    /// <summary>
    /// Lets a caller undo the subscription that StartShot made for it.
    /// </summary>
    public void RemoveOnCutHandler(GameDelegate.VoidDelegate endShotHandler)
    {
        onCutHandler -=  endShotHandler;
    }

    /// <summary>
    /// Applies one SETUP action to the actor or to the battle state, then moves on to the next
    /// action at once. setupType picks the field. setupValue carries the data: a float for HP,
    /// DEFENSE and MP_RATE; an amount added to the shared PlayerMP for MP; 'LOCK' or 'UNLOCK' for
    /// SKILL, where any other text does nothing; 'index:qty' for ITEM; and a control string for
    /// CONTROL.
    /// </summary>
    void SetupActor( Character actor, Definition actionDef)
    {
        SETTING_TYPE settingType = (SETTING_TYPE)System.Enum.Parse(typeof(SETTING_TYPE), actionDef.GetAttributeValue("setupType"), true);
        string dataString = string.Empty;
        if (actionDef.AttributeMap["setupValue"] != null)
        {
            dataString = actionDef.GetAttributeValue("setupValue");
        }
        else
        {
            Debug.LogError ("SetupActor OnEnter - config setting error : setupValue not find");
        }

        switch (settingType)
        {
            case SETTING_TYPE.HP:
                actor.Hp = float.Parse(dataString);
                break;

            case SETTING_TYPE.MP:
                // PlayerMP is accessed through the type, so this adds to the shared MP total
                // rather than to the actor.
                MPGenerator.PlayerMP = MPGenerator.PlayerMP + float.Parse(dataString);
                break;

            case SETTING_TYPE.MP_RATE:
                mPGenerator.GenMPRate = float.Parse(dataString);
                break;

            case SETTING_TYPE.DEFENSE:
                actor.Defense = float.Parse(dataString);
                break;

            case SETTING_TYPE.SKILL:
                if (dataString == "LOCK")
                {
                    LockSkill(true);
                }
                else if (dataString == "UNLOCK")
                {
                    LockSkill(false);
                }
                break;

            case SETTING_TYPE.ITEM:
                // Example: '2:5' adds 5 to the item on slot button 2; text without exactly one
                // colon is ignored.
                string[] itemString = dataString.Split(':');
                if (itemString.Length == 2)
                {
                    AddItemToButton(int.Parse(itemString[0]), int.Parse(itemString[1]));
                }
                break;

            case SETTING_TYPE.CONTROL:
                SetupControl(dataString);
                break;
        }
        EndActionHandler(false);
    }

    /// <summary>
    /// 'MOVE:true' enables the hero move buttons and 'MOVE:false' disables them, because the parsed
    /// flag is inverted into DisableControl. Input without exactly two ':'-separated parts, or
    /// whose first part is not MOVE, is skipped.
    /// </summary>
    void SetupControl(string dataString)
    {
        string[] controlArr = dataString.Split(':');

        if (controlArr.Length == 2 && controlArr[0] == "MOVE")
        {
            bool isLock = !bool.Parse(controlArr[1]);
            HeroControlButton[] moveBtns = gameCore.GetComponent<InGameObjectCollector>().moveControlGroup.GetComponentsInChildren<HeroControlButton>();
            foreach(HeroControlButton moveBtn in moveBtns)
            {
                moveBtn.DisableControl = isLock;
            }
        }

    }

    /// <summary>
    /// Runs action actionID. DROP, TALK and SETUP return early; other actions start the actor's FSM
    /// with ACTION and wait for its transporter to call EndActionHandler. Actors already in the
    /// table are reused, HERO, H_PORTAL, E_PORTAL and SUMMON wrap existing characters, and any
    /// other ID spawns a new unit from actorUnit. Camera focus and hints apply only to actions that
    /// reach the end of this method.
    /// </summary>
    void SetupAction(int actionID)
    {
        currentActionID = actionID;
        Definition actionDef = actionList[actionID];

        Debug.Log("SetupAction " + actionID + " actionDef.Key - " + actionDef.Key);
        string actorID = actionDef.GetAttributeValue("actorID");
        bool camFocus  = false;
        GameObject currentActor = null;
        // Only the presence of cameraFocus matters, not its value.
        if (actionDef.AttributeMap["cameraFocus"] != null) { Debug.Log("SetupAction camFocus"); camFocus = true; }

        ACTORBEHAVIOR actionType = (ACTORBEHAVIOR)System.Enum.Parse(typeof(ACTORBEHAVIOR), actionDef.GetAttributeValue("actionType"), true);
        if (actionType == ACTORBEHAVIOR.DROP) {
            // Example: a hero at x 4 with itemPosX -1.5 drops the item at x 2.5, at the hero's y
            // and z.
            Vector3 dropPos = unitManager.SummonedHero.transform.position;
                    dropPos.x  = dropPos.x + float.Parse(actionDef.GetAttributeValue("itemPosX"));
            DropItem(actionDef.GetAttributeValue("itemKey"), dropPos);
            EndActionHandler(false);
            return;
        }
        // TALK shows the dialog with the action's message list; the shot goes on once it has closed.
        if (actionType == ACTORBEHAVIOR.TALK) {
            Hashtable talk = new Hashtable();
            talk[DialogPopup.ATTKEY_POPUP_MSG_LIST] = ((Definition)actionDef.ChildObjectMap[DialogPopup.ATTKEY_POPUP_MSG_LIST]).AttributeMap;
            Manager.PopupManager.ShowPopup(PopupType.Dialog, delegate(PopupResponse response) { if (response == PopupResponse.FinishHide) EndActionHandler(false); }, talk);
            return;
        }

        if (actorFSMDict.ContainsKey(actorID))
        {
            Debug.Log("SetupAction ContainsKey : " + actorID + " actionID:" + actionID);
            // An actor that fell during the shot (its FSM went with it) has no part left; the shot goes on.
            if (actorFSMDict[actorID] == null)
            {
                EndActionHandler(false);
                return;
            }
            if (actionType == ACTORBEHAVIOR.SETUP)
            {
                SetupActor(actorFSMDict[actorID].FsmVariables.GetFsmGameObject("script").Value.GetComponent<Character>(), actionDef);
                return;
            }
            // The index is written before ACTION is sent, so the event arrives with the FSM
            // already holding this action's number.
            actorFSMDict[actorID].FsmVariables.GetFsmInt("actionID").Value = currentActionID;
            currentActor = actorFSMDict[actorID].FsmVariables.GetFsmGameObject("root").Value;
            // For a disabled actor FSM, every FSM under its root is first sent START and disabled.
            // That set can include the actor FSM itself, so re-enabling it has to come after this
            // loop.
            if (!actorFSMDict[actorID].enabled)
            {
                PlayMakerFSM[] childFsms = currentActor.GetComponentsInChildren<PlayMakerFSM>();
                foreach (PlayMakerFSM childFsm in childFsms)
                {
                    childFsm.SendRemoteFsmEvent("START");
                    childFsm.enabled = false;
                }
            }
            actorFSMDict[actorID].enabled = true;
            actorFSMDict[actorID].SendEvent("ACTION");
        }
        else
        {
            Debug.Log("SetupAction Do NOT ContainsKey : " + actorID + " actionID:" + actionID);
            // These IDs name characters that the unit manager or an earlier SUMMON_USED checking
            // already holds, so nothing is spawned.
            if (actorID == "HERO"           || 
                actorID == "H_PORTAL"       || 
                actorID == "E_PORTAL"       || 
                actorID == "SUMMON")
            {
                Character actor;
                if (actorID == "HERO")              actor = unitManager.SummonedHero;
                else if (actorID == "H_PORTAL")     actor = unitManager.HomePortal;
                else if (actorID == "E_PORTAL")     actor = unitManager.EnemyPortal;
                else                                actor = summonUnit;

                if (actionType == ACTORBEHAVIOR.SETUP)
                {
                    SetupActor(actor, actionDef);
                    return;
                }
                currentActor = actor.gameObject;

                // The unit's own FSM is sent START and then disabled while the actor FSM takes
                // over.
                PlayMakerFSM sourceFsm = currentActor.transform.parent.gameObject.GetComponentInChildren<PlayMakerFSM>();
                if (sourceFsm)
                {
                    sourceFsm.SendRemoteFsmEvent("START");
                    sourceFsm.enabled = false;
                }
                
                if (actorFSMPrefab)
                {
                    // The actor FSM sits under the character's parent, so 'root' is that parent
                    // and 'script' is the character. Its transporter's bool event moves the shot
                    // to the next action, for this action and for later ones on this actor.
                    PlayMakerFSM fsm = ((GameObject)Instantiate(actorFSMPrefab)).GetComponent<PlayMakerFSM>();
                    fsm.transform.parent = currentActor.transform.parent;
                    fsm.transform.localPosition = Vector3.zero;
                    fsm.FsmVariables.GetFsmInt("actionID").Value = currentActionID;
                    fsm.FsmVariables.GetFsmString("unitKey").Value = "G01";
                    fsm.FsmVariables.GetFsmGameObject("script").Value = currentActor;
                    fsm.FsmVariables.GetFsmGameObject("root").Value = currentActor.transform.parent.gameObject;
                    fsm.GetComponent<FSMEnentTransporter>().onTrggerBoolEvent +=  EndActionHandler;
                    actorFSMDict.Add(actorID, fsm);
                    fsm.SendEvent("ACTION");

                    // A camera focus then targets the root rather than the character.
                    currentActor = fsm.FsmVariables.GetFsmGameObject("root").Value;
                }
            }
            else
            {
                if (actionType == ACTORBEHAVIOR.SETUP)  
                {
                    Debug.LogError("Need to creat actor before SETUP");
                    return;
                }

                Definition unitDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(actionDef.GetAttributeValue("actorUnit"));
                // The unitType decides the side: EnemyUnit and Boss spawn as enemies, and any
                // other type spawns as the player's.
                UnitType unitType = (UnitType)System.Enum.Parse(typeof(UnitType), (string)unitDef.AttributeMap["unitType"], true);

                UnitOwner owner = UnitOwner.Player;
                if (unitType == UnitType.EnemyUnit || unitType == UnitType.Boss) owner = UnitOwner.Enemy;
                Vector3 spawnPos = unitManager.GetNextSpawnPosition(unitDef, owner);
                // startPoint, when present, replaces only the x of the spawn position that the
                // unit manager chose.
                if (actionDef.AttributeMap["startPoint"] != null)
                {
                    spawnPos.x = float.Parse(actionDef.GetAttributeValue("startPoint"));
                }
                currentActor = unitManager.UnitSpawn(actorID, unitDef, spawnPos, owner, true);
                // An enemy actor's death counts on the progress bar, so its total counts the actor too.
                if (owner == UnitOwner.Enemy) unitManager.ProgressBar.AddStageEnemies(1);

                PlayMakerFSM sourceFsm = currentActor.GetComponentInChildren<PlayMakerFSM>();
                if (sourceFsm)
                {
                    sourceFsm.SendRemoteFsmEvent("START");
                    sourceFsm.enabled = false;
                }
                
                if (actorFSMPrefab)
                {
                    PlayMakerFSM fsm = ((GameObject)Instantiate(actorFSMPrefab)).GetComponent<PlayMakerFSM>();
                    // Here the spawned object is itself the root, so the actor FSM becomes its
                    // child and 'script' is the object holding its Unit component.
                    fsm.transform.parent = currentActor.transform;
                    fsm.transform.localPosition = Vector3.zero;
                    fsm.FsmVariables.GetFsmInt("actionID").Value = currentActionID;
                    fsm.FsmVariables.GetFsmString("unitKey").Value = unitDef.Key;
                    fsm.FsmVariables.GetFsmGameObject("script").Value = currentActor.GetComponentInChildren<Unit>().gameObject;
                    fsm.FsmVariables.GetFsmGameObject("root").Value = currentActor;
                    fsm.GetComponent<FSMEnentTransporter>().onTrggerBoolEvent +=  EndActionHandler;
                    actorFSMDict.Add(actorID, fsm);
                    fsm.SendEvent("ACTION");

                    currentActor = fsm.FsmVariables.GetFsmGameObject("root").Value;
                }
            }
        }
        if (camFocus)
        {
            cameraMove.ChangeTarget(currentActor);
        }

        // With hints present, the open popup is updated or a new one is shown and kept; without
        // hints, the open one is hidden. SetupChecking follows the same rule.
        if (actionDef.AttributeMap["hints"] != null)
        {
            if (hintsPopup)
            {
                hintsPopup.SetupUI(Manager.PopupConfig.GetPopupSettingHash(actionDef.GetAttributeValue("hints")));
            }
            else
            {
                hintsPopup = (HintsPopup)Manager.PopupManager.ShowPopup(Manager.PopupConfig.GetPopupSettingHash(actionDef.GetAttributeValue("hints")));
            }
        }
        else if (hintsPopup)
        {
            Manager.PopupManager.HidePopup(hintsPopup.showTicket);
        }
    }


    /// <summary>
    /// Moves the shot on by one action, or ends it after the last one. Example: with 3 actions and
    /// currentActionID 2, 2 + 1 &lt; 3 fails and EndShot runs. SETUP, DROP, TALK and the actor FSMs
    /// all advance through here.
    /// </summary>
    void EndActionHandler( bool endShot)
    {
        if ( (currentActionID +1) < actionList.Count)
        {
            Debug.Log("currentActionID:" + currentActionID + " actionList.Count:" + actionList.Count);
            SetupAction(currentActionID  +1);
        }
        else
        {
            EndShot();
        }
    }

    /// <summary>
    /// Writes freezeSkill on the GameCore FSM; SKILL setups call this with LOCK and UNLOCK.
    /// </summary>
    public void LockSkill(bool isLock)
    {
        gameCoreFSM.FsmVariables.GetFsmBool("freezeSkill").Value = isLock;
    }

    /// <summary>
    /// Returns the action at actID in the current shot, or null when actID is past the end.
    /// </summary>
    public Definition getActionDefinition(int actID)
    {
        if(actID >= actionList.Count){
            return null;
        }else{
            return actionList[actID];
        }
    }

}
