using UnityEngine;

/// <summary>
/// Plays the game's sounds: one-shot effects at the player's effect volume and the background music at the
/// music volume, over the scene's sound set.
/// </summary>
public class AudioEngine : MonoBehaviour
{
	public enum SoundEffectType
	{
		GetCoin
	}

	[SerializeField]
	private AudioSource bgmSource;

	[SerializeField]
	private AudioSource sfxSource;

	[SerializeField]
	private SoundControl soundControl;

	public SoundControl SoundControl
	{
		get { return soundControl; }
	}

	public AudioSource Play(AudioClip clip)
	{
		sfxSource.clip = clip;
		sfxSource.volume = Manager.UserProfileManager.SoundEffectVolume;
		sfxSource.loop = false;
		sfxSource.Play();
		return sfxSource;
	}

	public void PlayBackgroundMusic(AudioClip clip, bool loop)
	{
		bgmSource.clip = clip;
		bgmSource.loop = loop;
		bgmSource.volume = Manager.UserProfileManager.BackgroundMusicVolume;
		bgmSource.Play();
	}

	public void StopBackgroundMusic()
	{
		bgmSource.Stop();
	}

	/// <summary>
	/// Applies the volumes saved in the options again.
	/// </summary>
	public void ReloadSoundVolume()
	{
		sfxSource.volume = Manager.UserProfileManager.SoundEffectVolume;
		bgmSource.volume = Manager.UserProfileManager.BackgroundMusicVolume;
	}
}
