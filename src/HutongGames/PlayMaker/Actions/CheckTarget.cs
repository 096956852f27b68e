/*
 * Picks the next combat step for a character each physics step and sends one event. Checks run in
 * priority order: healing, mighty attack, power attack, then melee or else ranged, then idle. A
 * local cooldown flag records whether any component still has a target. When it does,
 * cooldownEvent is sent, and when none does, noTargetsEvent is sent. In networked modes, only the
 * host keeps checking.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Check if a character can attack and send an event.")]
	public class CheckTarget : FsmStateAction
	{
        [RequiredField]
        [CheckForComponent(typeof(Character))]
        [Tooltip("Character to check.")]
        public FsmOwnerDefault gameObject;

        [Tooltip("Event to send when no targets.")]
        public FsmEvent noTargetsEvent;

        [Tooltip("Event to send when needs cooldown.")]
        public FsmEvent cooldownEvent;

        [Tooltip("Event to send when needs healing.")]
        public FsmEvent healingEvent;

        [Tooltip("Event to send when needs melee attack.")]
        public FsmEvent meleeAttackEvent;

        [Tooltip("Event to send when needs mighty attack.")]
        public FsmEvent mightyAttackEvent;

        [Tooltip("Event to send when needs power attack.")]
        public FsmEvent powerAttackEvent;

        [Tooltip("Event to send when needs ranged attack.")]
        public FsmEvent rangedAttackEvent;
        
        private HealingSpell healingSpell;
        private MeleeAttack meleeAttack;
        private MightyAttack mightyAttack;
        private PowerAttack powerAttack;
        private RangedAttack rangedAttack;
        private IdleAction idleAction;

        public override void Reset()
        {
            gameObject = null;
            noTargetsEvent = null;
            cooldownEvent = null;
            healingEvent = null;
            meleeAttackEvent = null;
            mightyAttackEvent = null;
            powerAttackEvent = null;
            rangedAttackEvent = null;
        }
        
        /// <summary>
        /// Needed so that OnFixedUpdate is called and the check repeats.
        /// </summary>
        public override void Awake() 
        {
        	Fsm.HandleFixedUpdate = true;
        }

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            healingSpell = go.GetComponent<HealingSpell>();
            meleeAttack = go.GetComponent<MeleeAttack>();
            mightyAttack = go.GetComponent<MightyAttack>();
            powerAttack = go.GetComponent<PowerAttack>();
            rangedAttack = go.GetComponent<RangedAttack>();
            idleAction = go.GetComponent<IdleAction>();

            // Normal and FakePVP run the check locally. Any other mode is treated as networked: a
            // non-host finishes at once, while the host skips the first check but keeps checking
            // every physics step.
            if (Manager.UserProfileManager != null &&
                Manager.UserProfileManager.GetSelectedProfile().GameMode != GamePlayMode.Normal &&
                Manager.UserProfileManager.GetSelectedProfile().GameMode != GamePlayMode.FakePVP)
            {
                if (!Manager.PhotonNetworkManager.IsHost())
                {
                    Finish();
                }
                return;
            }

            DoCheckTarget();
        }

        public override void OnFixedUpdate()
        {
            DoCheckTarget();
        }
        private void DoCheckTarget()
        {
            // Stays true only if no component reports a target or a reason to hold position; it
            // decides between noTargetsEvent and cooldownEvent at the end.
            bool cooldown = true;
            if (healingSpell != null)
            {
                if (healingSpell.HasTarget)
                {
                    // Healing wins over every attack when it is needed and ready; if it is needed
                    // but not ready, the character waits rather than advancing.
                    if (healingSpell.NeedToUse)
                    {
                        if (healingSpell.CanAttack)
                        {
                            Fsm.Event(healingEvent);
                            Finish();
                            return;
                        }
                        cooldown = false;
                    }
                    else if (healingSpell.IsBeingWatched)
                    {
                        // prevent move forward to hurt our allies
                        cooldown = false;
                    }
                }
                else if (healingSpell.IsBeingWatched) 
                {
                    // prevent move forward to hurt our allies
                    cooldown = false;
                }
            }

            // The mighty attack is sent only when it is needed and CheckAirUnit is off, but its
            // target alone still rules out noTargetsEvent.
            if (mightyAttack != null && mightyAttack.HasTarget)
            {
                if (!mightyAttack.CheckAirUnit && mightyAttack.NeedToUse)
                {
                    Fsm.Event(mightyAttackEvent);
                    Finish();
                    return;
                }
                cooldown = false;
            }
            // A power attack with no target, or one that is not needed, does not affect the
            // cooldown flag.
            if (powerAttack != null && powerAttack.HasTarget && powerAttack.NeedToUse)
            {
                Fsm.Event(powerAttackEvent);
                Finish();
                return;
            }

            // Ranged is considered only when there is no melee component or no melee target. If
            // the chosen event is unassigned, the method returns without finishing and retries
            // next step.
            if (meleeAttack != null && meleeAttack.HasTarget)
            {
                if (meleeAttack.CanAttack)
                {
                    if (meleeAttackEvent != null)
                    {
                        Fsm.Event(meleeAttackEvent);
                        Finish();
                    }
                    return;
                }
                cooldown = false;
            }
            else if (rangedAttack != null && rangedAttack.HasTarget)
            {
                if (rangedAttack.CanAttack)
                {
                    if (rangedAttackEvent != null)
                    {
                        Fsm.Event(rangedAttackEvent);
                        Finish();
                    }
                    return;
                }
                cooldown = false;
            }

            // An idle target counts as having something to wait for, so it leads to cooldownEvent
            // instead of noTargetsEvent.
            if (idleAction != null && idleAction.HasTarget)
            {
                cooldown = false;
            }

            if (cooldown)
            {
                if (noTargetsEvent != null)
                {
                    Fsm.Event(noTargetsEvent);
                    Finish();
                }
            }
            else if (cooldownEvent != null)
            {
                Fsm.Event(cooldownEvent);
                Finish();
            }
        }
    }
}
