// Stand-in for UnityEngine.YieldInstruction, the base of what a coroutine may wait for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
