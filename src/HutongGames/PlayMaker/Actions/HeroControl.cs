/*
 * Drives the player's hero from on-screen buttons while its state is active. OnEnter links the
 * skill and movement buttons back to this action and fills one cooldown timer per hero special
 * attack from its attackCoolDown. In PVP it also subscribes to custom network events. Each fixed
 * update counts down the cooldowns of skills that cannot start and refreshes the skill buttons. A
 * skill press starts the attack locally and resets its cooldown, and in PVP it also sends the
 * request to the other side. Move copies the button direction to the hero, and a PVP client also
 * sends the flipped direction with its position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Input)]
    [Tooltip("Control a character.")]
    public class HeroControl : FsmStateAction
    {
		[RequiredField]
        [CheckForComponent(typeof(UnitManager))]
        [Tooltip("Character to control.")]
        public FsmOwnerDefault gameObject;

		[Tooltip("MP Button")]
		public FsmOwnerDefault mpButtonObject;
        
		/// <summary>
		/// Multiplier on elapsed time when counting down cooldowns. A value of 2 halves every wait.
		/// </summary>
		public FsmFloat skillCDSpeed = 1;
		/// <summary>
		/// Blocks all special attacks while true. OnEnter rebinds it to the state machine's
		/// freezeSkill variable.
		/// </summary>
		public FsmBool freezeSkill = false;


        private UnitManager unitManager;
        private EnvManager envManager;
        private Hero hero;
        /// <summary>
        /// Seconds left for each special attack, indexed like hero.SpDef. Zero means the attack is
        /// off cooldown.
        /// </summary>
        private List<float> spCoolDownTimer;
        private UserProfileManager userProfileMgr;
        private UserProfile userProfile;
        /// <summary>
        /// A PVP client starts and sends an attack only while this is false.
        /// </summary>
        private bool waitingResponse = false;
        private SkillButton[] skillButtons;
        private HeroControlButton[] heroControlButtons;
        private Character.Direction heroDirection;
        
		private MPButton mpButton;

        public HeroControl()
        {
        }

        public List<float> SpCoolDownTimer
        {
            get
            {
                return spCoolDownTimer;
            }
            set
            {
                spCoolDownTimer = value;
            }
        }

        public Character.Direction HeroMoveDirection
        {
            get
            {
                return heroDirection;
            }
            set
            {
                heroDirection = value;
            }
        }

        public override void Reset()
        {
            gameObject = null;
			mpButtonObject = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            unitManager = go.GetComponent<UnitManager>();
            envManager = go.GetComponent<EnvManager>();

            hero = unitManager.SummonedHero;

            userProfileMgr = Manager.UserProfileManager;
            userProfile = userProfileMgr.GetSelectedProfile();

            freezeSkill = Fsm.GetFsmBool("freezeSkill");

            // Timers start full, so no special attack is ready right after entering the state.
            spCoolDownTimer = new List<float>(hero.SpDef.Count);
            for (int i = 0; i < hero.SpDef.Count; i++)
            {
                spCoolDownTimer.Add(float.Parse((string)hero.SpDef[i].AttributeMap["attackCoolDown"]));
            }

            skillButtons = GameObject.Find("SkillControl").GetComponentsInChildren<SkillButton>();
            // Sorted by SkillButton's own comparison, because UpdateSkillButton and StartSPAttack
            // pair array positions with SelectedSP positions.
            System.Array.Sort(skillButtons);
            foreach (SkillButton sBtn in skillButtons)
            {
                sBtn.heroControl = this;
            }

            heroControlButtons = GameObject.Find("MovementControl").GetComponentsInChildren<HeroControlButton>();
            foreach (HeroControlButton hBtn in heroControlButtons)
            {
                hBtn.HeroController = this;
                hBtn.enabled = true;
            }

            heroDirection = Character.Direction.None;

			if (userProfile.GameMode == GamePlayMode.FakePVP)
			{ 
				// In FakePVP the enemy hero's state machine is switched on here.
				unitManager.SummonedEnemyHero.Fsm.enabled = true;
			}

			go = Fsm.GetOwnerDefaultTarget(mpButtonObject);
			MPButton mpb = go.GetComponent<MPButton>();

			mpb.AllowPass = true;

            if (userProfile.GameMode == GamePlayMode.PVP)
            {
                Manager.PhotonNetworkManager.CustomEventHandler += HandleResponseSpecialAttack;
            }
        }

        public override void OnExit()
        {
            // Cooldowns are zeroed on exit, and the skill buttons lose their reference to this
            // action.
            Manager.PhotonNetworkManager.CustomEventHandler -= HandleResponseSpecialAttack;

            for (int i = 0; i < spCoolDownTimer.Count; i++)
            {  
                spCoolDownTimer[i] = 0;
            }

            foreach (SkillButton sBtn in skillButtons)
            {
                sBtn.heroControl = null;
            }
        }

       
        public override void OnFixedUpdate()
        {
            // Timers are counted down for skills that cannot start, which includes skills that are
            // frozen or blocked by an active Special Attack state. A timer never goes below zero.
            // With 0.02 s steps and a speed of 1, a 3 s cooldown reaches zero after 150 steps.
            for (int index = 0; index < spCoolDownTimer.Count && index < userProfile.SelectedSP.Count; index++)
            {
                if (!ValidToStartSPAttack(index))
                {
                    spCoolDownTimer[index] = Mathf.Max(spCoolDownTimer[index] - Time.deltaTime * skillCDSpeed.Value, 0);
                }
            }

            UpdateSkillButton();
        }

        /// <summary>
        /// A button whose skill can start is enabled and its cooldown layer shows zero; every other
        /// button is disabled and shows its time left. Each button looks up its timer by its own
        /// spIndex, not by its array position.
        /// </summary>
        private void UpdateSkillButton()
        {
            for (int index = 0; index < skillButtons.Length && index < userProfile.SelectedSP.Count; index++)
            {
                if (ValidToStartSPAttack(skillButtons[index].spIndex))
                {
                    if (spCoolDownTimer[skillButtons[index].spIndex] <= 0)
                    {
                        skillButtons[index].DisableButton(false);
                        skillButtons[index].UpdateCoolDownLayer(spCoolDownTimer[skillButtons[index].spIndex]);
                    }
                }
                else
                {
                    skillButtons[index].DisableButton(true);
                    skillButtons[index].UpdateCoolDownLayer(spCoolDownTimer[skillButtons[index].spIndex]);
                }
            }
        }       

        /// <summary>
        /// True when the timer is at or below zero, skills are not frozen and the hero is not in
        /// the Special Attack state. An out-of-range index throws inside the try, is logged, and
        /// returns false.
        /// </summary>
        public bool ValidToStartSPAttack(int spIndex)
        {
            try
            {
                if (spCoolDownTimer[spIndex] <= 0 && !freezeSkill.Value && !(hero.Fsm.ActiveStateName.Equals("Special Attack")))
                {
                    return true;
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + "\n" + spCoolDownTimer.Count + " " + spIndex + " " + freezeSkill.Value + " " + hero.Fsm);
            }
            
            return false;
        }

        /// <summary>
        /// Returns whether the attack was allowed. In PVP the host sends the request and then
        /// starts the attack, while a client starts it first and then sends, so in both cases the
        /// attack runs locally at once.
        /// </summary>
        public bool PressedSkillButton(int spIndex)
        {
            if (ValidToStartSPAttack(spIndex))
            {
                if (userProfile.GameMode == GamePlayMode.PVP)
                {
                    if (Manager.PhotonNetworkManager.IsHost())
                    {
                        SendRequestSpecialAttack(EventSender.Host, spIndex);
                        StartSPAttack(spIndex);
                    }
                    else
                    {
                        if (!waitingResponse)
                        {
                            StartSPAttack(spIndex);
                            SendRequestSpecialAttack(EventSender.Client, spIndex);
                        }
                    }
                }
                else
                {
                    StartSPAttack(spIndex);
                }

                return true;
            }
            
            return false;
        }

        public void StartSPAttack(int spIndex)
        {
            // The skill level comes from the profile's SPLevel entry for this special attack's
            // key, parsed from its LevelNum string.
            int spLevel = int.Parse(userProfile.SPLevel[hero.SpDef[spIndex].Key].LevelNum);
            spCoolDownTimer[spIndex] = float.Parse((string)hero.SpDef[spIndex].AttributeMap["attackCoolDown"]);

            GameObject spAttack = hero.DoHeroSPAttack(spIndex, spLevel);

            List<string> selectedSP = userProfile.SelectedSP;
            // While the attack runs, every other skill button is disabled. The loop is bounded by
            // both SelectedSP and the button count.
            for (int index = 0; index < selectedSP.Count; index++)
            {
                if (index < skillButtons.Length && skillButtons[index].spIndex != spIndex)
                {
                    skillButtons[index].DisableButton(true);
                }
            }
        }


        public void Move()
        {
            if (hero != null)
            {
                if (heroDirection == Character.Direction.Left)
                {
                    hero.MoveDirection = Character.Direction.Left;
                }
                else if (heroDirection == Character.Direction.Right)
                {
                    hero.MoveDirection = Character.Direction.Right;
                }
                else
                {
                    hero.MoveDirection = Character.Direction.None;
                }

                if (userProfile.GameMode == GamePlayMode.PVP && !Manager.PhotonNetworkManager.IsHost())
                {
                    // The direction is flipped for the other side, just as special attack
                    // positions pass through ConvertPositionToOtherSide.
                    SendRequestHeroMove(hero.FlipDirection(hero.MoveDirection));
                }
            }
        }

        private void SendRequestHeroMove(Character.Direction direction)
        {
            // Because && binds tighter than ||, no move is sent while knocked down unless it is a
            // stop, and no move at all is sent during Special Attack.
            if (unitManager.SummonedHero.Fsm.ActiveStateName == "Knockdown" && direction != Character.Direction.None ||
                unitManager.SummonedHero.Fsm.ActiveStateName == "Special Attack") return;

            Hashtable reqHeroMoveHash = new Hashtable();
            reqHeroMoveHash.Add(ParamKeyHeroMove.Direction, direction);
            reqHeroMoveHash.Add(ParamKeyHeroMove.Position, hero.transform.position);

            Manager.RequestManager.SendRequestHeroMove(reqHeroMoveHash);
        }

        private void SendRequestSpecialAttack(EventSender sender, int spIndex)
        {
            Hashtable reqHeroSpecialAttackHash = new Hashtable();
            reqHeroSpecialAttackHash.Add(ParamKeyBasic.Sender, sender);
            reqHeroSpecialAttackHash.Add(ParamKeySPAttack.SPIndex, spIndex);
            reqHeroSpecialAttackHash.Add(ParamKeySPAttack.Position, envManager.ConvertPositionToOtherSide(UnitOwner.Player, unitManager.SummonedHero.transform.position));

            Manager.RequestManager.SendRequestSpecialAttack(reqHeroSpecialAttackHash);
        }

        public void HandleResponseSpecialAttack(byte eventCode, Hashtable evData)
        {
            if (!Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.SpecialAttack, evData))
            {
                return;
            }
            if (!(evData.Contains((int)ParamKeyBasic.Sender)
              && evData.Contains((int)ParamKeySPAttack.SPIndex)
              && evData.Contains((int)ParamKeySPAttack.Position)))
            {
                Debug.Log("Require ParamKeySPAttack not found");
                return;
            }
        }
    }
}
