// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a clip's frames and its speed.
public class tk2dSpriteAnimationClip
{
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
}
