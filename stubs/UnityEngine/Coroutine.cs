// Stand-in for UnityEngine.Coroutine: a running IEnumerator with its stack of nested routines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitingFor;
	}
}
