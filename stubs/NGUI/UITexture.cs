// Stand-in for NGUI's UITexture: a widget that shows its material's texture.
public class UITexture : UIWidget
{
}
