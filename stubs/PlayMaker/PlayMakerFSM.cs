// Stand-in for PlayMaker's PlayMakerFSM: the component that runs an Fsm built from a graph in Resources/Fsm/ (see FsmGraph).
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	private Fsm fsm;

	/// <summary>Gives the component its graph, Resources/Fsm/&lt;graph&gt;.txt, as the scene or prefab data would. The FSM
	/// enters its start state at the component's Start (at once if that has passed), or at the first event before it.</summary>
	public void Load(string graph)
	{
		fsm = new Fsm(this, graph);
		if (started) fsm.Start();
	}

	/// <summary>This component's Fsm. A clone made by Instantiate still holds the original's, and gets its own copy here.</summary>
	private Fsm Own
	{
		get
		{
			if (fsm == null) fsm = new Fsm(this, null);
			else if (!ReferenceEquals(fsm.owner, this)) fsm = fsm.CopyFor(this);
			return fsm;
		}
	}

	public FsmVariables FsmVariables
	{
		get { return Own.variables; }
	}

	public string ActiveStateName
	{
		get { return Own.ActiveStateName; }
	}

	public void SendEvent(string eventName)
	{
		Own.Event(eventName);
	}

	public void SendRemoteFsmEvent(string eventName)
	{
		Own.Event(eventName);
	}

	private void Start()
	{
		Own.Start();
	}

	private void Update()
	{
		Own.Update();
	}

	private void FixedUpdate()
	{
		Own.FixedUpdate();
	}
}
