// Stand-in for PlayMaker's HutongGames.PlayMaker.Fsm: the state machine a PlayMakerFSM runs, built from a graph (FsmGraph).
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		private const string Finished = "FINISHED";

		internal readonly PlayMakerFSM owner;
		internal readonly string graph;
		internal readonly FsmVariables variables = new FsmVariables();
		/// <summary>The states in graph order; the first is the start state.</summary>
		internal readonly List<FsmState> states = new List<FsmState>();
		internal readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
		/// <summary>The graph's references to objects by name, set when the FSM starts, once the scene's objects exist.</summary>
		internal readonly List<System.Action> startBindings = new List<System.Action>();
		/// <summary>Events sent while actions run, handled in order after the running action returns.</summary>
		private readonly List<string> queue = new List<string>();
		private FsmState active;
		private bool started;
		private bool running;

		/// <summary>Set by an action's Awake so that the active state's actions get OnFixedUpdate every fixed step.</summary>
		public bool HandleFixedUpdate { get; set; }

		internal Fsm(PlayMakerFSM owner, string graph)
		{
			this.owner = owner;
			this.graph = graph;
			if (graph != null) FsmGraph.Build(this, graph);
		}

		internal string ActiveStateName
		{
			get { return active != null ? active.name : ""; }
		}

		/// <summary>A new Fsm from the same graph for a clone's component, with the variables' current values.</summary>
		internal Fsm CopyFor(PlayMakerFSM clone)
		{
			Fsm copy = new Fsm(clone, graph);
			foreach (KeyValuePair<string, NamedVariable> pair in variables.byName)
				copy.variables.Get(pair.Key, pair.Value.GetType()).RawValue = pair.Value.RawValue;
			return copy;
		}

		public FsmFloat GetFsmFloat(string name)
		{
			return (FsmFloat)variables.Get(name, typeof(FsmFloat));
		}

		public FsmBool GetFsmBool(string name)
		{
			return (FsmBool)variables.Get(name, typeof(FsmBool));
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			return ownerDefault == null || ownerDefault.target == null ? owner.gameObject : ownerDefault.target.Value;
		}

		/// <summary>Takes the transition the active state (or the graph's global transitions) has for the event; a null
		/// event, or one without a transition, does nothing. Sent while an action runs, it is handled after that action
		/// returns. An FSM that is not yet started enters its start state first; a disabled one ignores events.</summary>
		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) Event(fsmEvent.name);
		}

		public void Event(string eventName)
		{
			if (eventName == null || !owner.isActiveAndEnabled) return;
			Start();
			if (active == null) return;
			queue.Add(eventName);
			if (!running) Run(null, null);
		}

		/// <summary>Enters the start state, once; before that the graph's object references are looked up.</summary>
		internal void Start()
		{
			if (started) return;
			started = true;
			foreach (System.Action bind in startBindings) bind();
			if (states.Count > 0) Run(states[0], null);
		}

		internal void Update()
		{
			if (active != null) Run(null, a => a.OnUpdate());
		}

		internal void FixedUpdate()
		{
			if (active != null && HandleFixedUpdate) Run(null, a => a.OnFixedUpdate());
		}

		/// <summary>Enters a state or runs a pass over the active state's actions, then handles the queued events.</summary>
		private void Run(FsmState enter, System.Action<FsmStateAction> pass)
		{
			running = true;
			try
			{
				if (enter != null) SwitchTo(enter);
				else if (pass != null) RunActions(pass);
				while (queue.Count > 0)
				{
					FsmState next = Target(queue[0]);
					queue.RemoveAt(0);
					if (next != null) SwitchTo(next);
				}
			}
			finally
			{
				running = false;
				queue.Clear();
			}
		}

		private void SwitchTo(FsmState next)
		{
			if (active != null)
				foreach (FsmStateAction a in active.actions)
					if (a.entered) a.OnExit();
			active = next;
			foreach (FsmStateAction a in next.actions) a.entered = a.finished = false;
			RunActions(a =>
			{
				a.entered = true;
				a.OnEnter();
			});
		}

		/// <summary>Calls each unfinished action of the active state in order, stopping once a queued event has a
		/// transition; when every action has finished, FINISHED is queued.</summary>
		private void RunActions(System.Action<FsmStateAction> call)
		{
			FsmState state = active;
			foreach (FsmStateAction a in state.actions)
			{
				if (a.finished) continue;
				call(a);
				if (queue.Exists(e => Target(e) != null)) return;
			}
			if (state.actions.TrueForAll(a => a.finished)) queue.Add(Finished);
		}

		private FsmState Target(string eventName)
		{
			string name;
			if (!active.transitions.TryGetValue(eventName, out name) && !globalTransitions.TryGetValue(eventName, out name)) return null;
			return states.Find(s => s.name == name);
		}
	}
}
