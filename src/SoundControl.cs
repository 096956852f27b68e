using UnityEngine;

/// <summary>
/// The game's sound set: effects by index or name, the common interface sounds and the background music.
/// </summary>
public class SoundControl : MonoBehaviour
{
	public enum SFX
	{
		CastleLvUp
	}

	public enum CommonSFX
	{
		Button02,
		Warning
	}

	private AudioClip bgmSound;

	public AudioClip BgmSound
	{
		get
		{
			if (bgmSound == null)
			{
				bgmSound = Clip("BGM");
			}
			return bgmSound;
		}
	}

	private static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	public void PlaySFX(int index, bool loop = false)
	{
		Manager.Audio.Play(Clip("SFX" + index)).loop = loop;
	}

	public void PlaySFX(SFX sfx, bool loop)
	{
		Manager.Audio.Play(Clip(sfx.ToString())).loop = loop;
	}

	public void PlayCommonSFX(CommonSFX sfx)
	{
		Manager.Audio.Play(Clip(sfx.ToString()));
	}

	public void PlayCommonSFX(CommonSFX sfx, float volume)
	{
		Manager.Audio.Play(Clip(sfx.ToString())).volume = volume;
	}

	/// <summary>
	/// Restarts the music; the options screen saves the volume and reloads it right after.
	/// </summary>
	public void PlayBGMWithVolume(float volume)
	{
		Manager.Audio.PlayBackgroundMusic(BgmSound, true);
	}
}
