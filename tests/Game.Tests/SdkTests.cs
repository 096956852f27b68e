/*
 * Tests the game's calls to the Muneris service by capturing what they print to Console.Out, and
 * checks gifted credits through the profile. A gift is paid once, each screen asks for or closes
 * its banner, and a one-time action is reported only once even across restarts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SdkTests
{
	private static string Printed(System.Action action)
	{
		// Console.Out is swapped for a StringWriter and put back in finally, so a failing action
		// does not leave the console redirected.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	[Fact]
	public void GiftedCreditsArePaidOutOnceWithAPopup()
	{
		// A pending message is set before the game starts, so it is found at launch.
		Environment.SetEnvironmentVariable("MUNERIS_MESSAGES", "120|");
		try
		{
			Play.NewGame();
			Play.Wait(0.5f);
			Assert.Equal(120, Manager.UserProfileManager.GetSelectedProfile().Coins);
			// The gift goes straight into the profile's coins and leaves nothing cached.
			Assert.Equal(0, Manager.UserProfileManager.CachedCoins);
			Assert.Contains("120", Play.Find<UILabel>("message").text);
			Play.Tap("confirmBtnGO");
			Play.Wait(0.5f);
			// Checking messages again after the payout does not pay the gift a second time.
			Manager.M2Wrapper.CheckMessages();
			Play.Wait(0.5f);
			Assert.Equal(120, Manager.UserProfileManager.GetSelectedProfile().Coins);
		}
		finally
		{
			Environment.SetEnvironmentVariable("MUNERIS_MESSAGES", null);
		}
	}

	[Fact]
	public void EachScreenAsksTheAdsServiceForItsBanner()
	{
		Play.NewGame();
		string printed = Printed(() =>
		{
			Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.UpgradeMenu);
			Play.Reach("UpgradeMenu");
		});
		Assert.Contains("[Muneris] banner main TOP_CENTER", printed);
		Assert.Contains("[Muneris] check messages", printed);
		printed = Printed(() =>
		{
			Manager.SceneManager.OnClickBack();
			Play.Reach("Title");
		});
		// Leaving for the title screen closes the banner.
		Assert.Contains("[Muneris] banner closed", printed);
	}

	[Fact]
	public void AOneTimeActionIsReportedOnceAcrossRuns()
	{
		Play.NewGame();
		Assert.Contains("[Muneris] action 1stUpgradeHero", Printed(() => Manager.M2Wrapper.CompleteAction("1stUpgradeHero")));
		Play.Restart();
		// The report is remembered across the restart, so the second call prints nothing.
		Assert.Equal("", Printed(() => Manager.M2Wrapper.CompleteAction("1stUpgradeHero")));
	}
}
