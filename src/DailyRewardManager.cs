using System;
using System.Collections.Generic;

/// <summary>
/// The daily reward: one gift a day from Gift "1" to "7", counted from the first day of the streak that
/// UserProfileManager keeps; a skipped day, or a day past the last gift, starts a new streak. Also the one-off
/// gifts, each granted once. A gift is its "Cookies" in gems.
/// </summary>
public class DailyRewardManager
{
	public const int GIFT_DAYS = 7;

	/// <summary>
	/// The days reached in the current streak: the popup lights the cells below it.
	/// </summary>
	public int AwardGift
	{
		get { return Manager.UserProfileManager.LastAwardDay; }
	}

	/// <summary>
	/// Today's day of the streak, from 1.
	/// </summary>
	private int Today
	{
		get { return (DateTime.Today - Manager.UserProfileManager.FirstAwardDayTime).Days + 1; }
	}

	public bool HasDailyReward()
	{
		return Today > Manager.UserProfileManager.LastAwardDay;
	}

	/// <summary>
	/// Grants the day's gift, if it is due, and shows the days of the streak.
	/// </summary>
	public void ShowDailyRewardPopup()
	{
		UserProfileManager profileManager = Manager.UserProfileManager;
		if (HasDailyReward())
		{
			if (Today > profileManager.LastAwardDay + 1 || Today > GIFT_DAYS)
			{
				profileManager.FirstAwardDayTime = DateTime.Today;
			}
			profileManager.LastAwardDay = Today;
			Award(Today.ToString());
		}
		Manager.PopupManager.ShowPopup(PopupType.DailyReward, null, null);
	}

	/// <summary>
	/// Grants a gift that is given only once, such as "8" for a PVP win.
	/// </summary>
	public void ProcessOneOffReward(string giftKey)
	{
		List<string> received = Manager.UserProfileManager.RecRewardList;
		if (received.Contains(giftKey))
		{
			return;
		}
		received.Add(giftKey);
		Manager.UserProfileManager.RecRewardList = received;
		Award(giftKey);
	}

	private void Award(string giftKey)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		profile.Gems += int.Parse(Manager.GiftConfig.GetDefinitionByInternalKey(giftKey).GetAttributeValue("Cookies"));
		profile.SaveUserProfile();
	}
}
