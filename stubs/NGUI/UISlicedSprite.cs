// Stand-in for NGUI's UISlicedSprite: a sprite stretched by its nine slices.
public class UISlicedSprite : UISprite
{
}
