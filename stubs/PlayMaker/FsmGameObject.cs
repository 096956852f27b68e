// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmGameObject: a GameObject variable, shared by every action field bound to it.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;
	}
}
