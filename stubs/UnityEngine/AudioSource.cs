// Stand-in for UnityEngine.AudioSource: records the clip it plays, with its volume, and logs it.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			Debug.Log("[sound] " + (clip != null ? clip.name : "nothing") + " at " + volume + (loop ? ", looping" : ""));
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
