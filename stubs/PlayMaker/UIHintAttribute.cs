// Stand-in for PlayMaker's HutongGames.PlayMaker.UIHintAttribute: editor metadata, kept only so the actions compile.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint)
		{
		}
	}
}
