// Stand-in for the Radical helper of a Unity serializer package: removes an object's components of a type at once.
using System;
using UnityEngine;

public static class Radical
{
	public static void RemoveComponent(GameObject go, Type type)
	{
		foreach (Component c in go.GetComponents<Component>())
			if (type.IsInstanceOfType(c)) Engine.DestroyNow(c);
	}
}
