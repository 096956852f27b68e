// Stand-in for UnityEngine.AudioClip: a sound, known by its name only.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
