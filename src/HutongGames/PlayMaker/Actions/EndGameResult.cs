/*
 * Builds and shows the end-of-match result popup, then applies the rewards once the popup has
 * finished showing. OnEnter gets its components from the spawn-timer and MP-generator objects and
 * stops MP generation. It then fills a parameter table with the title, hero and award numbers for
 * a win, loss or draw, handling Normal mode and the PvP modes differently. ResultPopupHandler
 * reuses the awardCoins and awardGems that OnEnter stored. On FinishShow it logs, plays a sound,
 * advances progress, adds the awards and saves the profile; on Confirm it raises sendEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Game Logic - Main Game")]
    [Tooltip("End Game Result")]
    public class EndGameResult : FsmStateAction
    {
        /// <summary>
        /// Base PvP coin awards per result. LevelManager.PvpAwardPoint is added to the win and lose
        /// awards, while a draw adds the unit counter's PvP award instead.
        /// </summary>
        private const int PVP_WIN_AWARD_POINT = 100;
        private const int PVP_LOSE_AWARD_POINT = 50;
        private const int PVP_DRAW_AWARD_POINT = 25;

        [RequiredField]
        [Tooltip("Trigger Spawn Wave Timer")]
        public FsmOwnerDefault spawnTimerObject;
        
        [RequiredField]
        [Tooltip("Trigger MP Generator")]
        public FsmOwnerDefault mpGeneratorObject;

		[RequiredField]
		[Tooltip("Result Panel")]
		public FsmOwnerDefault resultPanelObject;
		
		/// <summary>
		/// Raised when the result popup is confirmed.
		/// </summary>
		public FsmEvent sendEvent;

        private GameTimer waveTimer;
        private MPGenerator mpGenerator;
        private UnitManager unitManager;
		private ResultPanel resultPanel;
		private LevelManager levelManager;
		private DropItemsManager dropItemsManager;
		/// <summary>
		/// Set in OnEnter and added to the profile on FinishShow. awardGems is assigned only when a
		/// Normal-mode level that defines awardGems is won.
		/// </summary>
		private int awardCoins;
		private int awardGems;
        
		public EndGameResult()
        {
        }

        public override void Reset()
        {
            spawnTimerObject = null;
        }

        public override void OnEnter()
        {
		    GameObject go = Fsm.GetOwnerDefaultTarget(spawnTimerObject);
			waveTimer = go.GetComponent<GameTimer>();

            // LevelManager, UnitManager, DropItemsManager and MPGenerator are all read from the MP
            // generator object, so they must sit on that one object.
            go = Fsm.GetOwnerDefaultTarget(mpGeneratorObject);
            levelManager = go.GetComponent<LevelManager>();
			unitManager  = go.GetComponent<UnitManager>();
			dropItemsManager = go.GetComponent<DropItemsManager>();
            mpGenerator = go.GetComponent<MPGenerator>();
            // Stops MP generation while the result screen is up. A missing MPGenerator is skipped.
            if (mpGenerator != null)
            {
                mpGenerator.TriggerTimer = false;
            }
			
			Hashtable param = new Hashtable();
			
			param.Add("BattleResult", levelManager.playerWinLose);
			
			UserProfileManager profileMgr = Manager.UserProfileManager;
            UserProfile profile = profileMgr.GetSelectedProfile();
            
			switch( levelManager.playerWinLose){
			case PlayerWinLose.Win:
				//Add ResultTitle
				param.Add("ResultTitle", "Victory");
				param.Add("SelectedHero", profile.HeroKey);

                if (profile.GameMode == GamePlayMode.Normal)
                {
                    Definition gameDef = Manager.GameConfig.GetDefinitionByInternalKey("game");

                    float coinsAwardFactor = 1;
                    float gemsAwardFactor = 1;

                    // Replays scale the awards by factors from the game definition. These are
                    // parsed with the invariant culture, so a '.' decimal reads the same under
                    // every device locale.
                    if (Manager.UserProfileManager.GetSelectedProfile().IsReplay())
                    {
                        coinsAwardFactor = float.Parse((string)gameDef.AttributeMap["coinsAwardReplayFactor"], System.Globalization.CultureInfo.InvariantCulture);
                        gemsAwardFactor = float.Parse((string)gameDef.AttributeMap["gemsAwardReplayFactor"], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    //Award Coin
                    Definition levelDef = Manager.LevelConfig.GetLevelSetting(LevelManager.CurrentLevel);
                    if (levelDef.AttributeMap["award"] != null)
                    {
                        // The product is truncated to an int. For example, an award of 150 with a
                        // factor of 0.33 gives 49.5, which becomes 49.
                        awardCoins = (int)(int.Parse((string)levelDef.AttributeMap["award"]) * coinsAwardFactor);
                        param.Add("AwardCoinNum", awardCoins.ToString());
                    }

                    param.Add("PickedCoinNum", dropItemsManager.CollectedCoins.ToString());

                    //Award Gem
                    if (levelDef.AttributeMap["awardGems"] != null)
                    {
                        awardGems = (int)(int.Parse((string)levelDef.AttributeMap["awardGems"]) * gemsAwardFactor);
                        param.Add("AwardGemNum", awardGems.ToString());
                    }

                    // Award item
                    param.Add("PickedGemNum", dropItemsManager.CollectedGems.ToString());
                    LevelDefinition lvDef = Manager.LevelConfig.GetLevel(LevelManager.CurrentLevel);
                    if (lvDef.AwardItem != null)
                    {
                        foreach (KeyValuePair<string, string> pair in lvDef.AwardItem)
                        {
                            // Each award item is added to the picked list with its parsed count.
                            // It therefore also appears in PickedItemIcons and is saved with the
                            // picked items on a win.
                            dropItemsManager.AddPickedItem(pair.Key, int.Parse(pair.Value));
                        }
                    }

                }
                else
                {
                    // PvP win: 100 plus the level's PvP points, so 30 extra points give 130.
                    awardCoins = PVP_WIN_AWARD_POINT + levelManager.PvpAwardPoint;
                    param.Add("AwardCoinNum", awardCoins.ToString());
                }

                if (dropItemsManager.PickedList.Count > 0)
                {
                    param.Add("PickedItemIcons", dropItemsManager.GetPickedItemIcons(false));
                }
				
				break;
			case PlayerWinLose.Lose:	
				param.Add("ResultTitle", "Fail");			
				param.Add("SelectedHero", profile.HeroKey);
                
                if (profile.GameMode == GamePlayMode.Normal)
                {
                    param.Add("PickedCoinNum", dropItemsManager.CollectedCoins.ToString());
                }
                else
                {
                    awardCoins = PVP_LOSE_AWARD_POINT + levelManager.PvpAwardPoint;
                    param.Add("AwardCoinNum", awardCoins.ToString());
                }
				
				break;
			// Draws and any unlisted result share this branch in every game mode. They use the
			// unit counter's PvP award rather than PvpAwardPoint.
			case PlayerWinLose.Draw:
			default:
				param.Add("ResultTitle", "Draw");
				param.Add("SelectedHero", profile.HeroKey);
				
                awardCoins = PVP_DRAW_AWARD_POINT + unitManager.UnitCounter.CalculatePVPAward(UnitOwner.Player);
                param.Add("AwardCoinNum", awardCoins.ToString());    
				break;
			}
			
			// ** Sample of replace resultPanel with Popup
			param.Add("PopupHandler", new BasicPopup.PopupHandler(ResultPopupHandler));
			param.Add("PopupType", PopupType.Result);
			Manager.PopupManager.ShowPopup(param);
			
            
        }

        /// <summary>
        /// FinishShow arrives once the popup has finished showing and does all of the saving.
        /// Confirm only moves the state machine on. Every other response is ignored.
        /// </summary>
        private void ResultPopupHandler(PopupResponse response)
        {
            //Dismiss pop up, next step
            switch (response)
            {
                case PopupResponse.Confirm:
                    Fsm.Event(sendEvent);
                    break;

                case PopupResponse.FinishShow:
                    Debug.Log("StartSave");
                    if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.Normal)
                    {
                        Manager.Audio.StopBackgroundMusic();
                        // Draws are not logged.
                        if (levelManager.playerWinLose != PlayerWinLose.Draw)
                        {
                            UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
                            
							int currentDungeon = profile.CurrentDungeon;
                            int currentStage = profile.CurrentStage;

                            // Log parameters are alternating name and value strings, passed to the
                            // logging call as a single array.
                            List<string> logParams = new List<string>();
                            logParams.Add("Hero");
                            logParams.Add(Manager.UserProfileManager.GetSelectedHero());
                            logParams.Add("WinLose");
                            logParams.Add(levelManager.PlayerWinLose.ToString());
                            logParams.Add(Manager.UserProfileManager.GetSelectedHero() + "WinLose");
                            logParams.Add(levelManager.PlayerWinLose.ToString());

                            for (int i = 0; i < profile.SelectedSummonArmy.Count; i++)
                            {
                                logParams.Add("equipedArmy" + i);
                                logParams.Add(profile.SelectedSummonArmy[i]);
                            }

                            for (int i = 0; i < profile.SelectedSP.Count; i++)
                            {
                                logParams.Add("equipedSP" + i);
                                logParams.Add(profile.SelectedSP[i]);
                            }

                            if (profile.ActivatedItem.Count > 0)
                            {
                                logParams.Add("usedItem");
                                logParams.Add(profile.ActivatedItem[0]);
                            }

                            Debug.Log("log to flurry before advance progress : [PVE] " + currentDungeon + "-" + currentStage + " End of stage ");
                            Muneris.LogEventParams("[PVE] " + currentDungeon + "-" + currentStage + " End of stage ", logParams.ToArray());
                        }

                        if (levelManager.playerWinLose == PlayerWinLose.Win)
                        {
                            //win sfx
                            Manager.Audio.SoundControl.PlaySFX(0, false);

                            // Progress advances and coins, gems and items are saved only on a
                            // single-player win; a replayed tutorial leaves the stage as it was.
                            // The tutorial's end marks it passed and turns it off, as the pause
                            // popup's Exit does.
                            if (!Manager.UserProfileManager.ActiveTutorial || !Manager.UserProfileManager.isPassedTutorial)
                            {
                                Manager.UserProfileManager.GetSelectedProfile().Advance();
                            }
                            Manager.UserProfileManager.ActiveTutorial = false;
                            Manager.UserProfileManager.isPassedTutorial = true;
                            Manager.UserProfileManager.GetSelectedProfile().Coins += awardCoins;
                            Manager.UserProfileManager.GetSelectedProfile().Gems += awardGems;
                            dropItemsManager.SavePickedItem();
                            Manager.AchManager.ProcessMapAchievemnt();
                        }
                        else
                        {
                            //loss sfx
                            Manager.Audio.SoundControl.PlaySFX(1, false);
                        }

                        // In Normal mode, collected coins are saved after a win or a loss, while
                        // picked items are saved only on a win.
                        dropItemsManager.SavePickedCoins();
                    }
                    else
                    {

                        // In the PvP modes the awards are added whatever the result, and a win
                        // also triggers the one-off daily reward.
                        Manager.UserProfileManager.GetSelectedProfile().Coins += awardCoins;
                        Manager.UserProfileManager.GetSelectedProfile().Gems += awardGems;

                        if (levelManager.playerWinLose == PlayerWinLose.Win)
                        {
                            // Daily Reward
                            Manager.DailyRewardManager.ProcessOneOffReward("8");  //Pvp Winner
                        }

                    }

                    // The profile is saved once, at the end, in every game mode.
                    Manager.UserProfileManager.GetSelectedProfile().SaveUserProfile();
                    break;
            }

        }

        public override void OnExit()
        {
        }

    }
}
