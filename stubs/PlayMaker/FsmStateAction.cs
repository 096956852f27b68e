// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmStateAction: a step of a state, run by its Fsm.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		internal bool entered;
		internal bool finished;

		public Fsm Fsm { get; internal set; }

		/// <summary>Called once, when the FSM is built from its graph.</summary>
		public virtual void Awake()
		{
		}

		/// <summary>Field defaults as the editor sets them; the graph's values stand in for it, so the runtime never calls this.</summary>
		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		/// <summary>Every frame while the state is active and the action has not finished.</summary>
		public virtual void OnUpdate()
		{
		}

		/// <summary>Every fixed step while the state is active and the action has not finished, if the Fsm's HandleFixedUpdate is set.</summary>
		public virtual void OnFixedUpdate()
		{
		}

		public virtual void OnExit()
		{
		}

		/// <summary>Ends the action's updates; once every action of the state has finished, the Fsm raises FINISHED.</summary>
		public void Finish()
		{
			finished = true;
		}

		public void LogWarning(string text)
		{
			Debug.LogWarning(GetType().Name + ": " + text);
		}
	}
}
