// Part of the UnityEngine stand-in: calls a message (Awake, Update, OnClick, ...) by name, as Unity does, on the most derived declaration at any accessibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, bool withArgument)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name, withArgument), out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethod) continue;
					int count = m.GetParameters().Length;
					if (count > 1) continue;
					if (found == null || (count == 1) == withArgument) found = m;
				}
			}
			cache[(type, name, withArgument)] = found;
			return found;
		}

		internal static bool Send(Component target, string name, object argument)
		{
			MethodInfo m = Find(target.GetType(), name, argument != null);
			if (m == null) return false;
			object result = Invoke(target, m, argument);
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		internal static object Call(Component target, string name, object argument)
		{
			MethodInfo m = Find(target.GetType(), name, argument != null);
			return m == null ? null : Invoke(target, m, argument);
		}

		private static object Invoke(Component target, MethodInfo m, object argument)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (argument == null && pt.IsValueType) argument = Activator.CreateInstance(pt);
				else if (argument != null && !pt.IsInstanceOfType(argument) && argument is IConvertible) argument = Convert.ChangeType(argument, pt);
				args = new object[] { argument };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
