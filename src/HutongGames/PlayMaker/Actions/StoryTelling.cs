//---------------------------------------------------
// Custom actions for DramaDirector.
//---------------------------------------------------

using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Check Actor Behavior in Story Telling Mode.
	/// </summary>
	[ActionCategory(ActionCategory.Level)]
	[Tooltip("Check Actor Behavior in Story Telling Mode.")]
	public class CheckActorBehavior : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmInt actionID;

		[Tooltip("Event to send when needs walk.")]
		public FsmEvent walkEvent;

		[Tooltip("Event to send when needs talk.")]
		public FsmEvent talkEvent;

		[Tooltip("Event to send when needs leave.")]
		public FsmEvent leaveEvent;

		[Tooltip("Event to send when needs play.")]
		public FsmEvent playEvent;

		[Tooltip("Event to send when needs setup.")]
		public FsmEvent waitEvent;

		public CheckActorBehavior()
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Definition actionDef = Manager.DramaDirector.getActionDefinition(actionID.Value);
			// actionType is matched to the enum ignoring case; an unknown name throws rather than
			// hitting the default case.
			ACTORBEHAVIOR behavior = (ACTORBEHAVIOR)System.Enum.Parse(typeof(ACTORBEHAVIOR), actionDef.GetAttributeValue("actionType"), true);

			switch (behavior)
			{
				case ACTORBEHAVIOR.NONE:
					break;
				case ACTORBEHAVIOR.WALK:
					Fsm.Event(walkEvent);
					break;
				case ACTORBEHAVIOR.TALK:
					Fsm.Event(talkEvent);
					break;
				// TURN is routed to leaveEvent.
				case ACTORBEHAVIOR.TURN:
					Fsm.Event(leaveEvent);
					break;
				case ACTORBEHAVIOR.PLAY:
					Fsm.Event(playEvent);
					break;
				case ACTORBEHAVIOR.WAIT:
					Fsm.Event(waitEvent);
					break;
				default:
					break;
			}

		}

		public override void OnExit()
		{
			base.OnExit();
		}
	}

	/// <summary>
	/// Check Actor Movement in Story Telling Mode.
	/// </summary>
	[ActionCategory(ActionCategory.Level)]
	[Tooltip("Check Actor Movement in Story Telling Mode.")]
	public class CheckActorMovement : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public FsmFloat targetDistance;
		public FsmEvent sendEvent;

		public Direction moveDirection;

		private Transform targetTransform;
		private Vector3 startPosition;
		public float currentDistanceSum;

		public enum Direction
		{
			Horizontal = 0,
			Vertical   = 1
		}

		public override void OnEnter()
		{
			base.OnEnter();
			targetTransform = Fsm.GetOwnerDefaultTarget(gameObject).transform;
			startPosition = targetTransform.localPosition;

			currentDistanceSum = 0;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (moveDirection == Direction.Horizontal)
			{
				// Distance is measured on one axis from the local position at entry; the absolute
				// value lets movement in either direction count.
				currentDistanceSum = targetTransform.localPosition.x - startPosition.x;
			}
			else
			{
				currentDistanceSum = targetTransform.localPosition.y - startPosition.y;
			}

			// The event is sent again every frame once the threshold is passed, until the state
			// changes.
			if (Mathf.Abs(currentDistanceSum) >= targetDistance.Value)
			{
				Fsm.Event(sendEvent);
			}

		}
	}

	[ActionCategory(ActionCategory.Level)]
	public class MoveActor : FsmStateAction
	{
		[RequiredField]
		[Tooltip("GameObject to move.")]
		public FsmOwnerDefault gameObject;
		public FsmOwnerDefault characterObject;

		public FsmInt actionID;

		private float startPointX;
		private float endPointX;
		private float speed;

		public FsmEvent sendEvent;

		private Transform actorTransform;
		private EnvManager envManager;

		private Character character;
		private Character.Direction direction;

		public override void OnEnter()
		{
			Debug.Log("MoveActor OnEnter");
			Definition actionDef = Manager.DramaDirector.getActionDefinition(actionID.Value);
			Debug.Log("getActionDefinition " + actionDef + " actionID:" + actionID.Value);
			//---------------
			if (actionDef.AttributeMap["startPoint"] != null)
			{
				startPointX = float.Parse(actionDef.GetAttributeValue("startPoint"), System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				// -999 means "not set": the actor keeps its current x, from which the direction
				// check below starts.
				startPointX = -999f;
			}

			if (actionDef.AttributeMap["endPoint"] != null)
			{
				endPointX = float.Parse(actionDef.GetAttributeValue("endPoint"), System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				endPointX = -999f;
			}

			if (actionDef.AttributeMap["speed"] != null)
			{
				speed = float.Parse(actionDef.GetAttributeValue("speed"), System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				speed = 0;
			}

			//---------------
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			actorTransform = go.transform;

			character = Fsm.GetOwnerDefaultTarget(characterObject).GetComponent<Character>();

			GameObject goCore = GameObject.Find("GameCore");
			if (goCore != null)
			{
				envManager = goCore.GetComponent<EnvManager>();
			}
			//--------------

			if (startPointX != -999f)
			{
				actorTransform.localPosition = new Vector3(startPointX, actorTransform.localPosition.y, actorTransform.localPosition.z);
			}

			// An actor already at the end leaves direction as it was from any earlier entry.
			if (endPointX < actorTransform.localPosition.x)
			{
				direction = Character.Direction.Left;
			}
			else if (endPointX > actorTransform.localPosition.x)
			{
				direction = Character.Direction.Right;
			}

		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (actorTransform != null && character != null)
			{
				// Zero or missing speed sends the event at once; Move still runs this frame but
				// shifts nothing.
				if (speed <= 0)
				{
					// if no speed just send event. speed may removed after
					Fsm.Event(sendEvent);
				}
				Move(direction, character);

				// Overshoot is allowed; the check only asks whether endPointX has been reached or
				// passed.
				if ((direction == Character.Direction.Left && actorTransform.localPosition.x <= endPointX)
					|| (direction == Character.Direction.Right && actorTransform.localPosition.x >= endPointX))
				{
					Fsm.Event(sendEvent);
				}
			}
		}

		public void Move(Character.Direction moveDirection, Character character)
		{
			Vector3 target = actorTransform.localPosition;

			if (moveDirection == Character.Direction.Left)
			{
				// Speed is applied per frame, not scaled by deltaTime, so movement speed depends
				// on frame rate.
				target.x -= speed;
			}
			else if (moveDirection == Character.Direction.Right)
			{
				target.x += speed;
			}
			actorTransform.localPosition = target;
		}
	}

	[ActionCategory(ActionCategory.Level)]
	public class SetupActor : FsmStateAction
	{
		public FsmInt actionID;
		public FsmEvent sendEvent;

		public FsmOwnerDefault characterObject;

		private Character character;

		public override void OnEnter()
		{
			base.OnEnter();
			character = Fsm.GetOwnerDefaultTarget(characterObject).GetComponent<Character>();

			Definition actionDef = Manager.DramaDirector.getActionDefinition(actionID.Value);
			SETTING_TYPE settingType = (SETTING_TYPE)System.Enum.Parse(typeof(SETTING_TYPE), actionDef.GetAttributeValue("setupType"), true);
			string settingValue = string.Empty;

			if (actionDef.AttributeMap["setupValue"] != null)
			{
				settingValue = actionDef.GetAttributeValue("setupValue");
			}
            else
            {
                // Setup goes on with an empty value, which makes the DEFENSE parse throw.
                Debug.LogError("SetupActor OnEnter - config setting error : setupValue not find");
            }

			switch (settingType)
			{
				case SETTING_TYPE.DEFENSE:
					character.Defense = float.Parse(settingValue, System.Globalization.CultureInfo.InvariantCulture);
					break;
				case SETTING_TYPE.SKILL:
					// Only the exact upper-case values LOCK and UNLOCK change anything; other
					// values leave the skill lock as it is.
					if (settingValue == "LOCK")
					{
						Manager.DramaDirector.LockSkill(true);
					}
					else if (settingValue == "UNLOCK")
					{
						Manager.DramaDirector.LockSkill(false);
					}
					break;
				default:
					break;
			}

			// Sent right away, since setup finishes within the same frame.
			Fsm.Event(sendEvent);

		}
	}

	[ActionCategory(ActionCategory.Level)]
	[Tooltip("Check Actor Behavior in Story Telling Mode.")]
	public class StopActing : FsmStateAction
	{
		public FsmOwnerDefault ownerObject;
        public FsmGameObject scriptObject;
		
        public FsmInt actionID;

		public FsmBool waitForNext = false;

		public StopActing()
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			// Signals the transporter first, passing whether to move on straight away (true when
			// not waiting for the next action).
			EndPerformance();

            if (!waitForNext.Value)
            {
                // prepare to turn on script fsm
                PlayMakerFSM scriptFsm = Fsm.GetOwnerDefaultTarget(ownerObject).GetComponent<PlayMakerFSM>();
                // Hands control over: the scene FSM on the owner is switched off and the
                // character's own FSM on scriptObject is switched on.
                scriptFsm.enabled = false;

                // turn on script fsm
                Character character = scriptObject.Value.GetComponent<Character>();
                character.Fsm.enabled = true;
            }
		}

		private void EndPerformance()
		{
			var _fsmEventTransporter = Fsm.GetOwnerDefaultTarget(ownerObject).GetComponent<FSMEnentTransporter>();
			_fsmEventTransporter.trggerBoolEvent(!waitForNext.Value);
		}
	}
}
