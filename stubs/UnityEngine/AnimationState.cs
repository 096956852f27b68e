// Stand-in for UnityEngine.AnimationState: the state of a legacy animation; the game only names the type.
namespace UnityEngine
{
	public class AnimationState
	{
	}
}
