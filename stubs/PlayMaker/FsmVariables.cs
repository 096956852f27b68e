// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmVariables: an FSM's variables by name; each name is one shared instance.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class FsmVariables
	{
		internal readonly Dictionary<string, NamedVariable> byName = new Dictionary<string, NamedVariable>();

		/// <summary>The variable of that name and type, made with the type's default value if the graph did not declare it.</summary>
		internal NamedVariable Get(string name, Type type)
		{
			NamedVariable found;
			if (!byName.TryGetValue(name, out found) || found.GetType() != type)
			{
				found = (NamedVariable)Activator.CreateInstance(type);
				byName[name] = found;
			}
			return found;
		}

		public FsmInt GetFsmInt(string name) { return (FsmInt)Get(name, typeof(FsmInt)); }
		public FsmBool GetFsmBool(string name) { return (FsmBool)Get(name, typeof(FsmBool)); }
		public FsmString GetFsmString(string name) { return (FsmString)Get(name, typeof(FsmString)); }
		public FsmGameObject GetFsmGameObject(string name) { return (FsmGameObject)Get(name, typeof(FsmGameObject)); }
	}
}
