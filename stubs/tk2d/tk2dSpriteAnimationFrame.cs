// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: a frame of a clip and the event it raises.
public class tk2dSpriteAnimationFrame
{
	public string eventInfo = "";
}
