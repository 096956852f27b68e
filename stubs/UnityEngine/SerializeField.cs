// Stand-in for UnityEngine.SerializeField: marks a private field that the scene data fills.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
