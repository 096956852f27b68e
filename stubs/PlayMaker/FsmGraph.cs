// Part of the PlayMaker stand-in, not a PlayMaker type: builds an Fsm from its graph, the text file Resources/Fsm/<name>.txt.
// A graph is a line each (indentation is free, a line starting with # is a comment):
//   variables                    then a line each: float|int|bool|string|gameobject <name> [= <value>]
//   state <name>                 a state (a name may hold spaces); the first state is the start state
//   action <Class>               an action of the last state: a class of HutongGames.PlayMaker.Actions
//   <field> = <value>            a public field of the last action
//   on <EVENT> -> <state>        a transition of the last state
//   global <EVENT> -> <state>    a transition from any state
// Values: numbers, true/false, enum names, text as it stands. A field of FSM variable type (FsmFloat, FsmInt, FsmBool,
// FsmString, FsmGameObject) takes a value, or @name: the FSM variable of that name, shared. An FsmEvent field takes the
// event's name. An FsmOwnerDefault takes owner (the FSM's object, also when not given), @name (an FsmGameObject
// variable) or an object's name. GameObject and component fields, and arrays of them (names split by commas), take
// owner or objects' names. Names are looked up when the FSM starts: in the owner's own tree first, then by
// GameObject.Find. Fields not given are as Unity would load them: variables at their default, arrays empty.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	internal static class FsmGraph
	{
		internal static void Build(Fsm fsm, string graph)
		{
			TextAsset file = Resources.Load("Fsm/" + graph) as TextAsset;
			if (file == null)
			{
				Debug.LogError("No FSM graph Resources/Fsm/" + graph + ".txt");
				return;
			}
			bool inVariables = false;
			FsmState state = null;
			FsmStateAction action = null;
			string[] lines = file.text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string word = line.Split(' ')[0];
				string rest = line.Substring(word.Length).Trim();
				try
				{
					if (action != null && rest.StartsWith("=")) SetField(fsm, action, word, rest.Substring(1).Trim());
					else if (word == "variables") inVariables = true;
					else if (word == "state")
					{
						inVariables = false;
						state = new FsmState(rest);
						fsm.states.Add(state);
						action = null;
					}
					else if (word == "action" && state != null)
					{
						action = null;
						action = NewAction(rest);
						action.Fsm = fsm;
						state.actions.Add(action);
					}
					else if (word == "on" && state != null) AddTransition(state.transitions, rest);
					else if (word == "global") AddTransition(fsm.globalTransitions, rest);
					else if (inVariables) AddVariable(fsm, word, rest);
					else throw new FormatException("not understood");
				}
				catch (Exception e)
				{
					Debug.LogError("FSM graph " + graph + ".txt line " + (i + 1) + ": " + e.Message);
				}
			}
			foreach (FsmState s in fsm.states)
			{
				foreach (string target in s.transitions.Values) CheckState(fsm, target);
				foreach (FsmStateAction a in s.actions)
				{
					FillDefaults(a);
					a.Awake();
				}
			}
			foreach (string target in fsm.globalTransitions.Values) CheckState(fsm, target);
		}

		private static void CheckState(Fsm fsm, string name)
		{
			if (!fsm.states.Exists(s => s.name == name)) Debug.LogError("FSM graph " + fsm.graph + ".txt: a transition leads to no state " + name);
		}

		private static FsmStateAction NewAction(string className)
		{
			foreach (Assembly assembly in AssemblyLoadContext.GetLoadContext(typeof(Fsm).Assembly).Assemblies)
			{
				Type type = assembly.GetType("HutongGames.PlayMaker.Actions." + className);
				if (type != null) return (FsmStateAction)Activator.CreateInstance(type);
			}
			throw new FormatException("no action HutongGames.PlayMaker.Actions." + className);
		}

		private static void AddTransition(Dictionary<string, string> transitions, string text)
		{
			int arrow = text.IndexOf("->");
			if (arrow < 0) throw new FormatException("a transition is <EVENT> -> <state>");
			transitions[text.Substring(0, arrow).Trim()] = text.Substring(arrow + 2).Trim();
		}

		private static void AddVariable(Fsm fsm, string type, string text)
		{
			int eq = text.IndexOf('=');
			string name = (eq < 0 ? text : text.Substring(0, eq)).Trim();
			Type variableType = type == "float" ? typeof(FsmFloat) : type == "int" ? typeof(FsmInt) : type == "bool" ? typeof(FsmBool)
				: type == "string" ? typeof(FsmString) : type == "gameobject" ? typeof(FsmGameObject) : null;
			if (variableType == null) throw new FormatException("no variable type " + type);
			NamedVariable variable = fsm.variables.Get(name, variableType);
			if (eq >= 0) SetValue(fsm, variable, text.Substring(eq + 1).Trim());
		}

		private static void SetField(Fsm fsm, FsmStateAction action, string fieldName, string text)
		{
			FieldInfo field = action.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
			if (field == null) throw new FormatException(action.GetType().Name + " has no public field " + fieldName);
			Type type = field.FieldType;
			if (typeof(NamedVariable).IsAssignableFrom(type))
			{
				if (text.StartsWith("@")) field.SetValue(action, fsm.variables.Get(text.Substring(1), type));
				else
				{
					NamedVariable variable = (NamedVariable)Activator.CreateInstance(type);
					SetValue(fsm, variable, text);
					field.SetValue(action, variable);
				}
			}
			else if (type == typeof(FsmEvent)) field.SetValue(action, new FsmEvent(text));
			else if (type == typeof(FsmOwnerDefault)) field.SetValue(action, OwnerDefault(fsm, text));
			else if (IsObjectType(type)) fsm.startBindings.Add(() => field.SetValue(action, Objects(fsm, type, text)));
			else field.SetValue(action, Parse(type, text));
		}

		/// <summary>Sets a variable from its text; a GameObject's name is looked up at the start, unless code has set the variable by then.</summary>
		private static void SetValue(Fsm fsm, NamedVariable variable, string text)
		{
			FsmGameObject go = variable as FsmGameObject;
			if (go != null) fsm.startBindings.Add(() => { if (go.Value == null) go.Value = Find(fsm, text); });
			else variable.RawValue = Parse(variable.RawValue.GetType(), text);
		}

		private static FsmOwnerDefault OwnerDefault(Fsm fsm, string text)
		{
			FsmOwnerDefault ownerDefault = new FsmOwnerDefault();
			if (text.StartsWith("@")) ownerDefault.target = (FsmGameObject)fsm.variables.Get(text.Substring(1), typeof(FsmGameObject));
			else if (text != "owner")
			{
				ownerDefault.target = new FsmGameObject();
				SetValue(fsm, ownerDefault.target, text);
			}
			return ownerDefault;
		}

		private static object Parse(Type type, string text)
		{
			if (type == typeof(string)) return text;
			if (type.IsEnum) return Enum.Parse(type, text, true);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		private static bool IsObjectType(Type type)
		{
			Type element = type.IsArray ? type.GetElementType() : type;
			return element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element);
		}

		private static object Objects(Fsm fsm, Type type, string text)
		{
			if (!type.IsArray) return ObjectNamed(fsm, type, text);
			string[] names = text.Split(',');
			Array objects = Array.CreateInstance(type.GetElementType(), names.Length);
			for (int i = 0; i < names.Length; i++) objects.SetValue(ObjectNamed(fsm, type.GetElementType(), names[i].Trim()), i);
			return objects;
		}

		private static object ObjectNamed(Fsm fsm, Type type, string name)
		{
			GameObject go = Find(fsm, name);
			if (go == null) return null;
			return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
		}

		/// <summary>owner, or the object of that name (or path) in the owner's own tree, else anywhere by GameObject.Find.</summary>
		private static GameObject Find(Fsm fsm, string name)
		{
			if (name == "owner") return fsm.owner.gameObject;
			Transform root = fsm.owner.transform.root;
			Transform found = root.name == name ? root : Search(root, name);
			GameObject go = found != null ? found.gameObject : GameObject.Find(name);
			if (go == null) Debug.LogError("FSM graph " + fsm.graph + ": no object " + name);
			return go;
		}

		private static Transform Search(Transform t, string name)
		{
			Transform found = t.Find(name);
			if (found != null) return found;
			foreach (Transform child in t)
			{
				found = Search(child, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>What Unity's loading gives a field the graph does not set: FSM variables and owner targets at their
		/// default (never null), arrays empty, text empty. Events and objects stay null.</summary>
		private static void FillDefaults(FsmStateAction action)
		{
			foreach (FieldInfo field in action.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(action) != null) continue;
				Type type = field.FieldType;
				if (typeof(NamedVariable).IsAssignableFrom(type) || type == typeof(FsmOwnerDefault)) field.SetValue(action, Activator.CreateInstance(type));
				else if (type.IsArray) field.SetValue(action, Array.CreateInstance(type.GetElementType(), 0));
				else if (type == typeof(string)) field.SetValue(action, "");
			}
		}
	}
}
