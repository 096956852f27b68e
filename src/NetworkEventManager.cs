using System;
using UnityEngine;

/// <summary>
/// Brings the PVP energy back over time: one point every PVP_POINT_INTERVAL seconds up to PVP_POINT_MAX, also for
/// the time the game was closed. The time the next point counts from is kept in the save data; while the energy is
/// full it is now, so the wait for a point starts when energy is spent.
/// </summary>
public class NetworkEventManager : MonoBehaviour
{
	private DateTime lastPointTime;
	private DateTime savedPointTime;

	void Awake()
	{
		lastPointTime = DateTime.UtcNow;
		if (EncryptedPlayerPrefs.HasKey(UserProfileManager.KEY_LASTPVPTIME))
		{
			lastPointTime = new DateTime(long.Parse(EncryptedPlayerPrefs.GetString(UserProfileManager.KEY_LASTPVPTIME)), DateTimeKind.Utc);
		}
		savedPointTime = lastPointTime;
	}

	void Update()
	{
		RefillPvpPoint();
	}

	/// <summary>
	/// Seconds until the next point comes back.
	/// </summary>
	public int GetNextPvpRemainTime()
	{
		RefillPvpPoint();
		return (int)Math.Ceiling(UserProfileManager.PVP_POINT_INTERVAL - (DateTime.UtcNow - lastPointTime).TotalSeconds);
	}

	private void RefillPvpPoint()
	{
		UserProfileManager profileManager = Manager.UserProfileManager;
		DateTime now = DateTime.UtcNow;
		int point = (int)profileManager.PvpPoint;
		if (point >= UserProfileManager.PVP_POINT_MAX)
		{
			lastPointTime = now;
			return;
		}

		int gained = (int)((now - lastPointTime).TotalSeconds / UserProfileManager.PVP_POINT_INTERVAL);
		if (gained > 0)
		{
			profileManager.PvpPoint = point + gained;
			lastPointTime = profileManager.PvpPoint >= UserProfileManager.PVP_POINT_MAX ? now : lastPointTime.AddSeconds(gained * UserProfileManager.PVP_POINT_INTERVAL);
		}
		if (lastPointTime != savedPointTime)
		{
			EncryptedPlayerPrefs.SetString(UserProfileManager.KEY_LASTPVPTIME, lastPointTime.Ticks.ToString());
			savedPointTime = lastPointTime;
		}
	}
}
