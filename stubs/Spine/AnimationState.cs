// Stand-in for the Spine runtime's Spine.AnimationState: the animation a skeleton plays and how far it has come.
namespace Spine
{
	public class AnimationState
	{
		private string animationName;
		private bool loop;
		private float time;
		private bool complete;

		internal string AnimationName
		{
			get { return animationName; }
		}

		public void SetAnimation(string name, bool loop)
		{
			animationName = name;
			this.loop = loop;
			time = 0f;
			complete = false;
		}

		/// <summary>True once an animation that does not loop has played to its end, or when none is set.</summary>
		public bool IsComplete()
		{
			return string.IsNullOrEmpty(animationName) || complete;
		}

		internal void Update(float deltaTime, float duration)
		{
			if (string.IsNullOrEmpty(animationName)) return;
			time += deltaTime;
			complete = !loop && time >= duration;
		}
	}
}
