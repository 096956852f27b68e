using System.Collections.Generic;

/// <summary>
/// A side of a PVP battle: the player, from the selected hero's profile and under the signed-in user's name, or a
/// generated opponent for a battle against the computer, with a random hero and the player's own army (or, while that
/// is empty, its unlocked units).
/// </summary>
public class PVPProfile
{
	private static readonly string[] HERO_KEYS = { "Hero1", "Hero2", "Hero3" };

	public string PlayerName;
	public string PlayerPic;
	public string HeroKey;
	public MPData MpData;
	public List<string> SelectedSummonArmy;

	public PVPProfile(bool fromProfile) : this(fromProfile, false)
	{
	}

	public PVPProfile(bool fromProfile, bool generated)
	{
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		HeroKey = generated ? HERO_KEYS[UnityEngine.Random.Range(0, HERO_KEYS.Length)] : profile.HeroKey;
		PlayerName = generated ? "CPU" : Manager.FacebookWrapper.UserName ?? "Player";
		PlayerPic = string.Empty;
		SelectedSummonArmy = new List<string>(profile.SelectedSummonArmy);
		if (generated && !SelectedSummonArmy.Exists(key => key != "Lock"))
		{
			// A player whose army is still empty meets the units it has unlocked.
			foreach (Definition unit in Manager.ArmyUnitConfig.GetSummonableUnitList())
			{
				if (profile.AllArmyLevel[unit.Key].LevelNum != "-1") SelectedSummonArmy.Add(unit.Key);
			}
		}
	}
}
