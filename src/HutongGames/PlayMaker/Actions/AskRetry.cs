/*
 * Runs the end-of-match retry step of a PlayMaker state machine. In Normal or FakePVP mode it may
 * show a rating popup, chosen at random on stage levels 5, 10 and 15, and it finishes at once when
 * none is shown. In other modes it shows either a disconnect popup or a yes/no retry popup. The
 * answer is sent through the request manager behind the sendRetryRequest flag. The opponent's
 * answer arrives through HandleRetryRequest, which OnEnter subscribes to the Photon custom-event
 * handler and OnExit and Reset unsubscribe. The popup callbacks raise FINISHED to leave the state.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.LoadBalancing;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Main Game")]
    [Tooltip("Ask Retry")] 
    public class AskRetry : FsmStateAction
    {
        private const string EVENT_NAME_GO_TO_MAINPAGE = "GameCore/GO_TO_MAIN_PAGE";
        private const string EVENT_NAME_FINISHED = "FINISHED";

        [RequiredField]
        [CheckForComponent(typeof(LevelManager))]
        [Tooltip("Level Manager")]
        public FsmOwnerDefault gameObject;

        /// <summary>
        /// A nonzero value means a player disconnected. The value is passed to
        /// LevelManager.ShowDisconnectPopup, and no retry popup is shown.
        /// </summary>
        public FsmInt playerDisconnect;
        /// <summary>
        /// True when the opponent asked first. It selects the opponent-asked wording for the retry
        /// popup, and in that case the popup's show ticket is not handed to LevelManager.
        /// </summary>
        public FsmBool receiveRetryRequest;

        private LevelManager levelManager;
        /// <summary>
        /// Becomes true once an answer has been sent or the opponent's answer has arrived. Every
        /// send is guarded by this flag, so at most one answer goes out per action instance, and
        /// later opponent requests no longer change the popup text.
        /// </summary>
        private bool sendRetryRequest = false;
        /// <summary>
        /// Kept so that a second ShowRetryPoup call rewrites the popup already on screen instead of
        /// opening another one.
        /// </summary>
        private MessagePopup retryPopup;

        private string energyKey = "CI20";
        /// <summary>
        /// Localization key for the energy name in the not-enough-energy warning. It stays empty
        /// unless a definition supplies a name.
        /// </summary>
        private string energyDisplayKey = string.Empty;

        public AskRetry()
        {
        }

        public override void Reset()
        {
            // Unsubscribing here as well as in OnExit keeps the handler from staying attached.
            // Removing a delegate that was never added has no effect.
            Manager.PhotonNetworkManager.CustomEventHandler -= HandleRetryRequest;
        }

        public override void OnExit()
        {
            Manager.PhotonNetworkManager.CustomEventHandler -= HandleRetryRequest;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			levelManager = go.GetComponent<LevelManager>();

			Definition energyDef = null;
			if (energyDef != null && energyDef.AttributeMap["name"] != null)
			{
				energyDisplayKey = (string)energyDef.AttributeMap["name"];
			}

			// Subscribed before any popup appears, so an opponent's answer is caught for as long
			// as this state is active.
			Manager.PhotonNetworkManager.CustomEventHandler += HandleRetryRequest;

            // These modes have no live opponent to ask, so only the rating popup can appear.
            if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.Normal || Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
            {
                bool deployedDisplayRatingPopup = DisplayRatingPopup();
                // With no rating popup the state ends at once. Otherwise PressRatingPopup raises
                // FINISHED once the popup is answered.
                if (!deployedDisplayRatingPopup)
                {
                    Fsm.Event(EVENT_NAME_FINISHED);
                }
            }
            else
            {
                if (playerDisconnect.Value != 0)
                {
                    levelManager.ShowDisconnectPopup(playerDisconnect.Value);
                }
                else
                {
                    Localization loc = Localization.instance;
                    if (receiveRetryRequest.Value)
                    {
                        ShowRetryPoup(loc.Get("txt_OpponentAskRetry"));
                    }
                    else
                    {
                        ShowRetryPoup(loc.Get("txt_AskRetry"));
                        // Stores the retry popup's show ticket on LevelManager. That ticket is the
                        // value HidePopup takes to close this popup, as PressRetryPopup does.
                        levelManager.RetryPopupTicket = retryPopup.showTicket;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when it has shown the rating popup. A RatingPopupPercentage of zero
        /// switches the popup off. Otherwise a roll happens only on stage levels 5, 10 and 15:
        /// Random.Range(0,1) is compared with the percentage, so a value of 0.5 shows the popup
        /// about half the time.
        /// </summary>
        private bool DisplayRatingPopup()
        {
            UserProfileManager profileMgr = Manager.UserProfileManager;

            bool popped = false;

            if (profileMgr.RatingPopupPercentage == 0.0f)
            {
                return popped;
            }

            UserProfile profile = profileMgr.GetSelectedProfile();

            int stageLevel = Manager.DungeonConfig.GetStageLevel(profile.CurrentDungeon, profile.CurrentStage);
            
            Localization loc = Localization.instance;

            Debug.Log("DisplayRatingPopup - " + profileMgr.RatingPopupPercentage);
            Debug.Log("DisplayRatingPopup - " + stageLevel);

            switch (stageLevel)
            {   
                case 5:
                case 10:
                case 15:
                    {
                        float result = Random.Range(0f, 1f);                    
                        if (result < profileMgr.RatingPopupPercentage)
                        {
                            Debug.Log("DisplayRatingPopup - Popup");
                            
                            Hashtable popupSettings = new Hashtable();
                            // Single spaces leave the title and button labels visually blank, so
                            // only the message carries text.
                            popupSettings.Add("Title", " ");
                            popupSettings.Add("Message", loc.Get("txt_askRatingMsg"));
                            popupSettings.Add("ConfirmButtonLabel", " ");
                            popupSettings.Add("CancelButtonLabel", " ");
                            popupSettings.Add("CloseButtonVisible", "false");
                            // Pressing Escape counts as Cancel, so it lowers the chance exactly as
                            // a dismiss does.
                            popupSettings.Add("EscapeHandle", "Cancel");

                            Manager.PopupManager.ShowPopup(PopupType.Message, new BasicPopup.PopupHandler(PressRatingPopup), popupSettings);
                            popped = true;
                        }
                        break;
                    }
            }

            return popped;
        }

        public void PressRatingPopup(PopupResponse response)
        {
            UserProfileManager profileMgr = Manager.UserProfileManager;                       

            switch (response)
            {
                case PopupResponse.Confirm:
                    {
                        // Accepting switches the rating popup off for good by setting its chance
                        // to zero.
                        profileMgr.RatingPopupPercentage = 0.0f;

                        // The current store is compared with the Store.Google enum name. That
                        // store gets a market link; any other store gets the web link.
                        if (Manager.CurrentStore == System.Enum.GetName(typeof(Manager.Store), Manager.Store.Google))
                        {
                            string local = LocaleManager.DeviceLocale();
                            // The English device locale uses the bare link. Other locales append
                            // an hl parameter carrying the locale.
                            if (local == "en")
                            {
                                Application.OpenURL("market://details?id=com.example.wizarddefense&reviewId=0");
                            }
                            else
                            {

                                Application.OpenURL("market://details?id=com.example.wizarddefense&reviewId=0&hl=" + local);
                            }
                           
                        }
                        else
                        {
                            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.wizarddefense");
                        }

                        Fsm.Event(EVENT_NAME_FINISHED);
                        break;
                    }
                case PopupResponse.Cancel:
                case PopupResponse.Close:
                    {
                        UserProfile profile = profileMgr.GetSelectedProfile();

                        // Each dismissal halves the chance, and anything below 0.25 becomes zero.
                        // Starting from 1.0 the chance goes to 0.5, then 0.25, then 0.125, which
                        // drops to 0, so three dismissals end the popup.
                        profileMgr.RatingPopupPercentage *= 0.5f;

                        if (profileMgr.RatingPopupPercentage < 0.25f)
                        {
                            profileMgr.RatingPopupPercentage = 0.0f;
                        }

                        Fsm.Event(EVENT_NAME_FINISHED);
                        break;
                    }
            }
        }

        /// <summary>
        /// Starts from the YesNo message settings and adds the text, the icon and PressRetryPopup
        /// as the handler. The first call shows a new popup. Later calls reuse its ticket and rerun
        /// SetupPopUp on it, so an opponent's request replaces the text rather than stacking a
        /// second popup.
        /// </summary>
        public void ShowRetryPoup(string message)
        {
            Hashtable popupSettings = Manager.PopupConfig.GetMessageSettingHash("YesNo");

            popupSettings.Add("Message", message);
            popupSettings.Add("PopupIcon", "icon_caution");
            popupSettings.Add("PopupHandler", new BasicPopup.PopupHandler(PressRetryPopup));

            if (retryPopup == null)
            {
                retryPopup = (MessagePopup)Manager.PopupManager.ShowPopup(popupSettings);
            }
            else
            {
                popupSettings[BasicPopup.ATTKEY_POPUP_SHOW_TICKET] = retryPopup.showTicket;
                retryPopup.SetupPopUp(popupSettings);
            }
        }

        /// <summary>
        /// Confirm detaches the level's network handler, then either warns about missing PvP points
        /// or sends a yes answer and finishes. Cancel sends a no answer, leaves the Photon room and
        /// finishes. Close does nothing, so the state keeps waiting.
        /// </summary>
        public void PressRetryPopup(PopupResponse response)
        {
            switch (response)
            {
                case PopupResponse.Confirm:
                    Debug.Log("confirm called");
				Manager.PhotonNetworkManager.EventHandler -= levelManager.HandleNetworkEvent;
				
				// Without enough PvP points a retry cannot start. The retry popup is hidden, a
				// warning names the hero and the energy, and a no answer is sent. FINISHED is
				// raised later, when the warning is confirmed in PressEPWarningPopup.
				if (!Manager.UserProfileManager.EnoughPvpPoint())
				{
					Localization loc = Localization.instance;
					
					Manager.PopupManager.HidePopup(retryPopup.showTicket);
                    
					Hashtable popupSettings = Manager.PopupConfig.GetMessageSettingHash("OK");
					popupSettings.Add("Title", loc.Get("txt_Warning"));
					
					Definition heroDef = Manager.ArmyUnitConfig.GetDefinitionByInternalKey(Manager.UserProfileManager.GetSelectedProfile().HeroKey);
					popupSettings.Add("Message", string.Format(loc.Get("txt_EnergyNotEnough"), loc.Get((string)heroDef.AttributeMap["name"]), loc.Get(energyDisplayKey)));
					popupSettings.Add("ConfirmButtonLabel", "Close");
					popupSettings.Add("PopupIcon", "icon_caution");
					popupSettings.Add("PopupHandler", new BasicPopup.PopupHandler(PressEPWarningPopup));

					Manager.PopupManager.ShowPopup(popupSettings);

					if (!sendRetryRequest) SendRetryRequest(false);	
					
					Muneris.LogEventParams("[PVP] Retry", "Choice", "YES, but not enough Energy");
				}
				else
				{
					if (!sendRetryRequest) SendRetryRequest(true);		
					
					Muneris.LogEventParams("[PVP] Retry", "Choice", "YES");
					
					Fsm.Event(EVENT_NAME_FINISHED);
				}
                    break;

                case PopupResponse.Cancel:
                    if (!sendRetryRequest) SendRetryRequest(false);		
					
					Muneris.LogEventParams("[PVP] Retry", "Choice", "NO");
				
					Manager.PhotonNetworkManager.EventHandler -= levelManager.HandleNetworkEvent;
                    Manager.PhotonNetworkManager.LeaveRoom();

                    Fsm.Event(EVENT_NAME_FINISHED);
                    break;

                case PopupResponse.Close:

                    break;
            }
        }

        /// <summary>
        /// Only Confirm ends the state. Cancel and Close leave it waiting.
        /// </summary>
        public void PressEPWarningPopup(PopupResponse response)
        {

            switch (response)
            {
                case PopupResponse.Confirm:
                    Fsm.Event(EVENT_NAME_FINISHED);
                    break;

                case PopupResponse.Cancel:

                    break;

                case PopupResponse.Close:

                    break;
            }
        }

        /// <summary>
        /// Sends the boolean answer under ParamKeyRetry.Retry and marks the answer as sent. The
        /// flag is set unconditionally here, so callers check it before calling to avoid a second
        /// send.
        /// </summary>
        public void SendRetryRequest(bool retry)
        {
            sendRetryRequest = true;
            Hashtable retryRequestHash = new Hashtable();

            retryRequestHash.Add(ParamKeyRetry.Retry, retry);

            Manager.RequestManager.SendRequestRetryResult(retryRequestHash);
        }

        /// <summary>
        /// Ignores any event that is not a retry request or lacks the Retry key. If this side has
        /// not answered yet and the opponent wants a retry, the popup switches to the
        /// opponent-asked text. The flag is then set in every case, so the guarded calls in
        /// PressRetryPopup send nothing afterwards.
        /// </summary>
        public void HandleRetryRequest(byte eventCode, Hashtable evData)
        {
            if (!Manager.RequestManager.CheckCustomRequestCode(CustomRequest.Retry, evData))
            {
                return;
            }

            if (!evData.ContainsKey((int)ParamKeyRetry.Retry))
            {
                Debug.Log("ParamKeyRetry.Retry not found");
                return;
            }

            bool opponentRetry = (bool)evData[(int)ParamKeyRetry.Retry];

            if (!sendRetryRequest)
            {
                if (opponentRetry)
                {
                    Localization loc = Localization.instance;
                    ShowRetryPoup(loc.Get("txt_OpponentAskRetry"));
                }             
            }

            sendRetryRequest = true;
        }



       
    }
}
