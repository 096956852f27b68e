// Stand-in for UnityEngine.AudioListener: the global pause and volume of all sound.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
