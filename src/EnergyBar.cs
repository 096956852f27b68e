/*
 * Each frame, fills the PVP gauge with PvpPoint divided by the maximum; below the maximum the
 * label shows the time until the next point, and at the maximum it shows a single space.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour 
{
	[SerializeField] private UIFilledSprite energySprite;
	[SerializeField] private UILabel timeText;
	
	public void Start()
	{
		timeText.text = " ";
	}
	
	public void Update()
	{
		
		if ((int)Manager.UserProfileManager.PvpPoint != UserProfileManager.PVP_POINT_MAX)
		{
			this.timeText.text  = FormatTime(Manager.NetworkEventManager.GetNextPvpRemainTime());			
		}
		else
		{
			 this.timeText.text = " ";
		}
		
		this.energySprite.fillAmount = Manager.UserProfileManager.PvpPoint / UserProfileManager.PVP_POINT_MAX;
	}
	
	/// <summary>
	/// Splits seconds into minutes and zero-padded seconds, e.g. 125 gives 2 and 5, shown as
	/// "2:05".
	/// </summary>
	private string FormatTime(int second)
	{
		int minute = second / 60 ;
		int showSecond = second  % 60;
		
		return minute.ToString("0") + ":" + showSecond.ToString("00");
	}
}
