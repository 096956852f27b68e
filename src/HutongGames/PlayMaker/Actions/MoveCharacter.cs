/*
 * Moves one object sideways on every physics step according to the direction of a separate
 * Character, then keeps it inside the map. OnEnter resolves both targets, sets the direction of
 * non-hero units and finds the EnvManager on the GameCore object. OnFixedUpdate then calls Move
 * with the character's current direction. The two targets may differ: the character supplies speed
 * and direction, and the other object's transform is what moves.
 */
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.GameLogic)]
    [Tooltip("Check if a character need move and send an event.")]
    public class MoveCharacter : FsmStateAction
    {
        [RequiredField]
        [Tooltip("GameObject to move.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [CheckForComponent(typeof(Character))]
        public FsmOwnerDefault characterObject;

        private Transform transform;
        private Character character;
        private EnvManager envManager;
        
        public override void Reset()
        {
            gameObject = null;
            characterObject = null;
        }

        public override void Awake()
        {
            // Without fixed-update handling, OnFixedUpdate never runs and the object stays where
            // it is.
            Fsm.HandleFixedUpdate = true;
        }

        public override void OnEnter()
        {
			GameObject selfGameObject = Fsm.GetOwnerDefaultTarget(gameObject);
            transform = selfGameObject.transform;
            character = Fsm.GetOwnerDefaultTarget(characterObject).GetComponent<Character>();

            // Heroes keep whatever direction they already have. Other units walk right if the
            // player owns them and left otherwise.
            if (character.UnitType != UnitType.Hero)
            {
                if (character.UnitOwner == UnitOwner.Player)
                {
                    character.MoveDirection = Character.Direction.Right;
                }
                else
                {
                    character.MoveDirection = Character.Direction.Left;
                }
            }

            // If there is no GameCore object, envManager stays null and Move skips the map
            // bounding.
            GameObject gameCore = GameObject.Find("GameCore");
            if (gameCore != null)
            {
                envManager = gameCore.GetComponent<EnvManager>();
                
            }
        }

        public override void OnFixedUpdate()
        {
            if(transform != null && character != null)
            {
                Move(character.MoveDirection, character);
            }
        }

        /// <summary>
        /// Reads the cached transform, so OnEnter must run first. For example, a MoveSpeed of 2 and
        /// a 0.02 s fixed step add 2 × 0.02 × 100 = 4 to x per step. Directions other than Left or
        /// Right leave x unchanged.
        /// </summary>
        public void Move(Character.Direction moveDirection, Character character)
        {           
            Vector3 pos = transform.localPosition;
            switch (moveDirection)
            {
                case Character.Direction.Left:
                    pos.x += -character.MoveSpeed * Time.fixedDeltaTime * 100f;
                    break;
                case Character.Direction.Right:
                    pos.x += character.MoveSpeed * Time.fixedDeltaTime * 100f;
                    break;
            }
            // The new position is written before bounding, so BoundInMap works on the moved
            // object.
            transform.localPosition = pos;

            if (envManager != null)
            {
                // Margins are chosen by side and mode: 150 and 300 for hero-side units, 500 and
                // 300 for the others in PVE, defaults otherwise.
                if (character.UnitOwner == UnitOwner.Player)
                {
                    envManager.BoundInMap(transform.gameObject, 150f, 300f);
                }
                else if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE)
                {
                    envManager.BoundInMap(transform.gameObject, 500f, 300f);
                }
                else
                {
                    envManager.BoundInMap(transform.gameObject);
                }
            }
        }
    }
}
