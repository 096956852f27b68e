/*
 * Decides, on every physics step, what a fake hero driven by a PlayMaker state machine should do
 * next, and sends one of six configured events. OnEnter caches the root transform, the attack and
 * vision components and a shared EnvManager. OnFixedUpdate then reruns DoCheckTarget until an
 * event is sent and the action finishes. Being left of the background bound's right edge while a
 * target is seen wins over attacking, and melee is checked before ranged.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Check if a character can attack and send an event.")]
	public class CheckFakeHeroTarget : FsmStateAction
	{
		[RequiredField]
    	[Tooltip("Root.")]
        public FsmOwnerDefault root;

        [RequiredField]
        [CheckForComponent(typeof(Character))]
        [Tooltip("Character to check.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [CheckForComponent(typeof(Vision))]
        [Tooltip("Vision.")]
        public FsmOwnerDefault visionObject;

        [Tooltip("Event to send when needs cooldown.")]
        public FsmEvent cooldownEvent;

        [Tooltip("Event to send when needs melee attack.")]
        public FsmEvent meleeAttackEvent;

        [Tooltip("Event to send when needs ranged attack.")]
        public FsmEvent rangedAttackEvent;

        [Tooltip("Event to send when needs going forward.")]
        public FsmEvent goForwardEvent;

        [Tooltip("Event to send when needs going backward.")]
        public FsmEvent goBackwardEvent;

        [Tooltip("Event to send when needs stepping backward.")]
        public FsmEvent stepBackwardEvent;

        private MeleeAttack meleeAttack;
        private RangedAttack rangedAttack;
        private Vision vision;
        private GamePlayMode gamePlayMode;
        /// <summary>
        /// Static, so every instance of this action shares one lookup of the GameCore object; the
        /// lookup runs on the first OnEnter that finds it null.
        /// </summary>
        private static EnvManager envManager;
        private Transform transform;

        public override void Reset()
        {
        	root = null;
            gameObject = null;
            visionObject = null;
            cooldownEvent = null;
            meleeAttackEvent = null;
            rangedAttackEvent = null;
            goForwardEvent = null;
            stepBackwardEvent = null;
        }

        public override void Awake()
        {
            // Without this, OnFixedUpdate is not called and the check never runs.
            Fsm.HandleFixedUpdate = true;
        }

        public override void OnEnter()
        {
        	// Positions are read from the root's transform, not from the character object.
        	transform = Fsm.GetOwnerDefaultTarget(root).GetComponent<Transform>();
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            meleeAttack = go.GetComponent<MeleeAttack>();
            rangedAttack = go.GetComponent<RangedAttack>();

            var visionGameObject = Fsm.GetOwnerDefaultTarget(visionObject);
            vision = visionGameObject.GetComponent<Vision>();
            if (envManager == null) {
            	envManager = GameObject.Find("GameCore").GetComponent<EnvManager>();
            }
            if (Manager.UserProfileManager != null) {
            	gamePlayMode = Manager.UserProfileManager.GetSelectedProfile().GameMode;
            }
        }

        public override void OnFixedUpdate()
        {
            DoCheckTarget();
        }
        /// <summary>
        /// Each branch that picks an event returns. If that event field is unassigned, it returns
        /// without calling Finish, so the same check runs again on the next physics step.
        /// </summary>
        private void DoCheckTarget()
        {
            bool cooldown = true;
            if (vision != null && vision.HasRightTarget && envManager != null)
            {
            	// Example: with BgBound.xMax at 10 and the root at x 8, the hero is sent backward
            	// before any attack is considered; at x 10 or more, the attack checks run instead.
            	if (transform.position.x < envManager.BgBound.xMax)
            	{
	            	if (goBackwardEvent != null)
	                {
	                    Fsm.Event(goBackwardEvent);
	                    Finish();
	                }
	                return;	
            	}
            }
            // Melee takes priority: the ranged branch is reached only when there is no melee
            // component or it has no target.
            if (meleeAttack != null && meleeAttack.HasTarget)
            {
            	if (transform.position.x < envManager.BgBound.xMax)
            	{
	            	if (goBackwardEvent != null)
	                {
	                    Fsm.Event(goBackwardEvent);
	                    Finish();
	                }
	                return;	
            	}
            	
                if (meleeAttack.CanAttack)
                {
                    if (meleeAttackEvent != null)
                    {
                        Fsm.Event(meleeAttackEvent);
                        Finish();
                    }
                    return;
                }
                // A melee target exists but the attack is not ready, so the end of the method
                // sends cooldownEvent rather than goForwardEvent.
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
                // A ranged target whose attack is not ready makes the hero step back instead of
                // waiting in place.
                if (stepBackwardEvent != null)
                {
                    Fsm.Event(stepBackwardEvent);
                    Finish();
                }
                return;
            }
            // Still true only when no melee or ranged target was found, so the hero advances.
            if (cooldown)
            {
            	if (goForwardEvent != null)
                {
                    Fsm.Event(goForwardEvent);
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
