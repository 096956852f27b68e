// Stand-in for NGUI's UIFilledSprite: a sprite drawn filled to its fillAmount.
public class UIFilledSprite : UISprite
{
}
