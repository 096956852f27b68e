// Stand-in for UnityEngine.Behaviour: a component that can be enabled, with OnEnable/OnDisable sent as Unity sends them.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awoken;
		internal bool started;
		internal bool live;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled { get { return live; } }
	}
}
