/*
 * Tests that the selected profile and its store start with the expected defaults, keep each hero's
 * progress apart and survive Play.Restart. They go through Manager.UserProfileManager and the
 * selected UserProfile. The language test shows that the DEVICE_LANGUAGE setting is only the
 * first-launch default, and that a language chosen later wins after a restart. The list test shows
 * how numbered list entries are read up to the first missing one and how a new entry fills that
 * gap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void FirstLaunchTakesTheDeviceLanguageAndKeepsASavedChoice()
	{
		// The device language is read only when there is no saved choice yet, so it is set before
		// Play.NewGame.
		Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", "ja");
		try
		{
			Play.NewGame();
			Assert.Equal(GameLanguage.Japanese, Manager.UserProfileManager.CurrentLanguage);
			Assert.Equal("Japanese", Localization.instance.currentLanguage);
			// After a restart the saved language is used, so it still shows Japanese even though
			// the device setting is unchanged.
			Play.Restart();
			Assert.Equal("Japanese", Localization.instance.currentLanguage);
			Manager.UserProfileManager.CurrentLanguage = GameLanguage.English;
			Play.Restart();
			Assert.Equal(GameLanguage.English, Manager.UserProfileManager.CurrentLanguage);
		}
		finally
		{
			// Cleared in finally so the variable does not leak into later tests, even when an
			// assertion fails.
			Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", null);
		}
	}

	[Fact]
	public void ProgressIsKeptPerHeroAcrossRuns()
	{
		Play.NewGame();
		UserProfile hero1 = Manager.UserProfileManager.GetSelectedProfile();
		Assert.Equal("Hero1", hero1.HeroKey);
		// The stage is saved before the switch; the last assert reads it back after a restart and
		// a switch back to Hero1.
		hero1.CurrentStage = 2;
		hero1.SaveUserProfile();
		Manager.UserProfileManager.SetSelectedHero("Hero2");
		UserProfile hero2 = Manager.UserProfileManager.GetSelectedProfile();
		Assert.Equal("Hero2", hero2.HeroKey);
		// A hero with no saved progress of its own starts at stage 1 rather than inheriting
		// Hero1's stage 2.
		Assert.Equal(1, hero2.CurrentStage);
		Play.Restart();
		Assert.Equal("Hero2", Manager.UserProfileManager.GetSelectedProfile().HeroKey);
		Manager.UserProfileManager.SetSelectedHero("Hero1");
		Assert.Equal(2, Manager.UserProfileManager.GetSelectedProfile().CurrentStage);
	}

	[Fact]
	public void TheDefaultProfileStartsAtTheFirstStageWithLockedSlots()
	{
		Play.NewGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Assert.Equal(1, profile.CurrentDungeon);
		Assert.Equal(1, profile.GetLastStage(1));
		Assert.Equal(1, profile.HeroLevel);
		Assert.Equal(1, profile.MPLevel);
		// A new profile has seven summon slots, all locked, until units are placed in them.
		Assert.Equal(new[] { "Lock", "Lock", "Lock", "Lock", "Lock", "Lock", "Lock" }, profile.SelectedSummonArmy);
		Assert.Single(profile.SelectedSP);
		Assert.All(profile.InGameItemQty.Values, qty => Assert.Equal(0, qty));
		// An unknown key gives a level whose LevelNum is "-1" rather than throwing.
		Assert.Equal("-1", profile.GetCurrectLevel(Manager.ItemConfig, "NoSuchKey").LevelNum);
		Assert.False(Manager.UserProfileManager.isWatchedOpening);
	}

	[Fact]
	public void AdvanceMovesTheProgressOnlyForANewStage()
	{
		Play.NewGame();
		UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
		Assert.False(profile.IsReplay());
		profile.Advance();
		Assert.Equal(2, profile.CurrentStage);
		Assert.Equal(2, profile.GetLastStage(1));
		// Moving CurrentStage back below the furthest stage turns the run into a replay.
		profile.CurrentStage = 1;
		Assert.True(profile.IsReplay());
		profile.Advance();
		// Advancing on a replay leaves the furthest stage at 2.
		Assert.Equal(2, profile.GetLastStage(1));
	}

	[Fact]
	public void AListStopsAtItsFirstGap()
	{
		Play.NewGame();
		UserProfileManager store = Manager.UserProfileManager;
		store.AddListConfig("Test", "a");
		store.AddListConfig("Test", "b");
		// The third entry gets Test02, so entries are numbered from 00: a is Test00 and b is
		// Test01.
		Assert.Equal("Test02", store.AddListConfig("Test", "c"));
		store.RemoveKeyPairConfig("Test01");
		// Reading stops at the missing Test01, so c under Test02 is no longer returned.
		Assert.Equal(new List<string> { "a" }, store.GetListConfig("Test"));
		// A new entry fills the first gap instead of going after the last used number.
		Assert.Equal("Test01", store.AddListConfig("Test", "d"));
		store.ResetListConfig("Test");
		Assert.Empty(store.GetListConfig("Test"));
	}
}
