// Stand-in for UnityEngine.AsyncOperation: a scene load that the frame loop finishes over a few frames.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int framesLeft;
		internal int frames;

		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f * (frames - framesLeft) / frames; } }
	}
}
