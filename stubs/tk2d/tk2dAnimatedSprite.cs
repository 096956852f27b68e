// Stand-in for 2D Toolkit's tk2dAnimatedSprite: plays its clip's frames on the frame loop, raising each frame's
// event and the clip's end through its delegates.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	/// <summary>The clip that Play runs, as the sprite's animation data holds it.</summary>
	public tk2dSpriteAnimationClip clip;
	public int clipId;
	public bool playAutomatically;
	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;

	private bool playing;
	private float time;
	private int nextFrame;

	public void Play()
	{
		playing = true;
		time = 0f;
		nextFrame = 0;
	}

	private void Start()
	{
		if (playAutomatically) Play();
	}

	/// <summary>Frame n shows at n / fps seconds; a frame with eventInfo raises the event as it shows. The clip
	/// ends one frame after its last.</summary>
	private void Update()
	{
		if (!playing) return;
		time += Time.deltaTime;
		int frames = clip != null ? clip.frames.Length : 0;
		while (playing && nextFrame < frames && nextFrame <= (int)(time * clip.fps))
		{
			int frameNum = nextFrame++;
			tk2dSpriteAnimationFrame frame = clip.frames[frameNum];
			if (!string.IsNullOrEmpty(frame.eventInfo) && animationEventDelegate != null) animationEventDelegate(this, clip, frame, frameNum);
		}
		if (playing && nextFrame >= frames && (clip == null || time * clip.fps >= frames))
		{
			playing = false;
			if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
		}
	}
}
