// Stand-in for PlayMaker's HutongGames.PlayMaker.CheckForComponentAttribute: editor metadata, kept only so the actions compile.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(Type type)
		{
		}
	}
}
