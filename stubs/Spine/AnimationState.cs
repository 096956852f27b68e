// Stand-in for the Spine runtime's Spine.AnimationState: which animation plays, and whether it loops.
namespace Spine
{
	public class AnimationState
	{
		private string animationName;
		private bool loop;

		public void SetAnimation(string animationName, bool loop)
		{
			this.animationName = animationName;
			this.loop = loop;
		}
	}
}
