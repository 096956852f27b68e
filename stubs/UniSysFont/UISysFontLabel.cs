// Stand-in for UniSysFont's UISysFontLabel: a label drawn with the system font.
public class UISysFontLabel : UIWidget
{
	public string Text = "";
}
