// Stand-in for PlayMaker's HutongGames.PlayMaker.ActionCategoryAttribute: editor metadata, kept only so the actions compile.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(ActionCategory category)
		{
		}

		public ActionCategoryAttribute(string category)
		{
		}
	}
}
