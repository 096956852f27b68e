/// <summary>
/// The panels of the upgrade menu, from before its windows became popups. The popups close themselves when
/// answered, so no panel is left open for CloseLastPanel to close.
/// </summary>
public class PanelManager
{
	public void CloseLastPanel()
	{
	}
}
