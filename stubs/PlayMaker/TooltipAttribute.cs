// Stand-in for PlayMaker's HutongGames.PlayMaker.TooltipAttribute: editor metadata, kept only so the actions compile.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}
}
