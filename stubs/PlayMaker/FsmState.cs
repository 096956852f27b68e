// Part of the PlayMaker stand-in: a state of an Fsm, its actions in order and its transitions by event name.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	internal class FsmState
	{
		internal readonly string name;
		internal readonly List<FsmStateAction> actions = new List<FsmStateAction>();
		/// <summary>Event name to the name of the state it leads to.</summary>
		internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

		internal FsmState(string name)
		{
			this.name = name;
		}
	}
}
