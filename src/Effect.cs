/*
 * Plays a one-off visual effect and destroys its GameObject once the Spine animation completes or
 * the tk2d sprite animation reports completion; it can also play sound clips by index.
 */
using UnityEngine;

public class Effect : MonoBehaviour 
{
	[SerializeField] SkeletonAnimation skeletonAnimation;

	AnimationState defaultAnimation;
	
	public AudioClip[] sfxClips;
	
	protected void Awake() 
	{
		if(skeletonAnimation == null)
			skeletonAnimation = GetComponent<SkeletonAnimation>();
	}

	protected void Update()
	{
		if(skeletonAnimation != null)
		{
			if(skeletonAnimation.state.IsComplete())
            {
                Destroy(gameObject);
            }
		}
	}
	
	public void PlayEffectSfx(int index)
	{
		// An index at or past the end of sfxClips plays nothing.
		if(sfxClips.Length > index)
			Manager.Audio.Play(sfxClips[index]);
	}
	
	protected void OnSpriteAnimationCompleted(tk2dAnimatedSprite sprite, int clipId) 
	{
		Destroy(gameObject);
	}
}
