// Stand-in for PlayMaker's HutongGames.PlayMaker.HasFloatSliderAttribute: editor metadata, kept only so the actions compile.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HasFloatSliderAttribute : Attribute
	{
		public HasFloatSliderAttribute(float minValue, float maxValue)
		{
		}
	}
}
