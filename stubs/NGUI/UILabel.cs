// Stand-in for NGUI's UILabel: a widget that shows a text in a font, wrapped at a line width.
public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public int lineWidth;
}
