/*
 * Exercises PopupManager with message popups: the order of responses sent to the handler, escape
 * handling, hiding by ticket, leaving the caller's table untouched, localized pause captions, and
 * reading positions regardless of culture. Message builds a one-entry table holding the text, and
 * PauseCaptions reads the pause popup's three button labels.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PopupTests
{
	private static Hashtable Message(string text)
	{
		Hashtable table = new Hashtable();
		table["Message"] = text;
		return table;
	}

	private static string[] PauseCaptions()
	{
		return new[] { Play.Find<UILabel>("continueButtonLabel").text, Play.Find<UILabel>("restartButtonLabel").text, Play.Find<UILabel>("exitButtonLabel").text };
	}

	[Fact]
	public void PopupAnswersConfirmAndClosesButIgnoresTapsDuringItsAnimation()
	{
		Play.NewGame();
		List<PopupResponse> answers = new List<PopupResponse>();
		BasicPopup popup = Manager.PopupManager.ShowPopup(PopupType.Message, answers.Add, Message("Hello"));
		// This tap comes during the show animation and is dropped; after 0.5 s FinishShow arrives,
		// and the next confirm sends Confirm and then FinishHide.
		Play.Tap("confirmBtnGO");
		Assert.Empty(answers);
		Play.Wait(0.5f);
		Assert.Equal(new[] { PopupResponse.FinishShow }, answers);
		Assert.Equal("Hello", Play.Find<UILabel>("message").text);
		Play.Tap("confirmBtnGO");
		Play.Wait(0.5f);
		Assert.Equal(new[] { PopupResponse.FinishShow, PopupResponse.Confirm, PopupResponse.FinishHide }, answers);
		Assert.False(Manager.PopupManager.IsShowing);
		// Unity's == reports a destroyed object as null, so the popup object is gone.
		Assert.True(popup == null);
	}

	[Fact]
	public void EscapeCancelsOnlyAPopupThatAsksForIt()
	{
		Play.NewGame();
		List<PopupResponse> answers = new List<PopupResponse>();
		Manager.PopupManager.ShowPopup(PopupType.Message, answers.Add, Message("Plain"));
		Play.Wait(0.5f);
		// Without EscapeHandle, escape leaves the popup up; with it set to Cancel, escape sends
		// Cancel.
		Player.Command("escape", null);
		Assert.True(Manager.PopupManager.IsShowing);
		Hashtable table = Message("Escapable");
		table["EscapeHandle"] = "Cancel";
		Manager.PopupManager.ShowPopup(PopupType.Message, answers.Add, table);
		Play.Wait(0.5f);
		Player.Command("escape", null);
		Play.Wait(0.5f);
		Assert.Contains(PopupResponse.Cancel, answers);
		// HideLastPopup closes the remaining plain popup, which reports Close.
		Manager.PopupManager.HideLastPopup();
		Play.Wait(0.5f);
		Assert.Contains(PopupResponse.Close, answers);
		Assert.False(Manager.PopupManager.IsShowing);
	}

	[Fact]
	public void HidingByTicketClosesTheAnsweredPopupWhenItsHandlerOpenedAnother()
	{
		Play.NewGame();
		BasicPopup second = null;
		BasicPopup first = Manager.PopupManager.ShowPopup(PopupType.Message, response =>
		{
			if (response == PopupResponse.Confirm)
			{
				second = Manager.PopupManager.ShowPopup(PopupType.Message, null, Message("Second"));
			}
		}, Message("First"));
		Play.Wait(0.5f);
		// The confirm handler opens a second popup while the answered first one still closes; the
		// second keeps a nonzero ticket, so hiding ticket 0 leaves it up.
		first.OnClickConfirm(null);
		Play.Wait(0.5f);
		Assert.True(first == null);
		Assert.True(second != null);
		Assert.NotEqual(0, second.showTicket);
		Manager.PopupManager.HidePopup(0);
		Assert.True(Manager.PopupManager.IsShowing);
	}

	[Fact]
	public void TheCallersTableIsLeftAsItWas()
	{
		Play.NewGame();
		Hashtable table = Message("Shared");
		Manager.PopupManager.ShowPopup(PopupType.Message, null, table);
		Manager.PopupManager.ShowPopup(PopupType.Message, null, table);
		// Showing twice from one table leaves it with its single entry, and each call to
		// GetMessageSettingHash returns a separate table.
		Assert.Single(table);
		Assert.NotSame(Manager.PopupConfig.GetMessageSettingHash("YesNo"), Manager.PopupConfig.GetMessageSettingHash("YesNo"));
	}

	[Fact]
	public void PausePopupCaptionsComeFromTheConfigurationInTheCurrentLanguage()
	{
		Play.NewGame();
		Manager.SceneManager.LoadSceneWithLoadingScreen(Scene.PlayGame);
		Play.Reach("PlayGame");
		Play.Tap("Pause");
		Play.Wait(0.5f);
		Assert.Equal(new[] { "Continue", "Restart", "Exit" }, PauseCaptions());
		Play.Tap("continueButtonGO");
		Play.Wait(0.5f);
		// After the language is switched directly, the next pause popup's captions come in
		// Japanese.
		Localization.instance.currentLanguage = "Japanese";
		Play.Tap("Pause");
		Assert.Equal(new[] { "続ける", "リスタート", "終了" }, PauseCaptions());
	}

	[Fact]
	public void PositionsAreReadTheSameOnADeviceWithCommaDecimals()
	{
		Play.NewGame();
		Hashtable table = Message("Placed");
		// The position "0,12.5" must give a y of 12.5 under a culture whose decimal separator is
		// the comma; the old culture is restored in finally.
		table["MessagePosition"] = "0,12.5";
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Manager.PopupManager.ShowPopup(PopupType.Message, null, table);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(12.5f, Play.Find<UILabel>("message").transform.localPosition.y);
	}
}
