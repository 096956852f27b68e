/*
 * Receives callbacks from the Muneris SDK through one object that implements many of its listener
 * interfaces, and mostly just writes each event to the Unity console through Log with a colour
 * label. A handful of handlers do more. Banner loads keep the latest response, and push, untyped,
 * text and product messages update cached values on Manager.UserProfileManager. Purchase results
 * and three takeover events are passed on to Manager.M3Wrapper, and app-state conflicts are
 * settled according to ConflictResolution, which the caller sets before a conflict arrives.
 */
using Muneris;
using Muneris.BannerAd;
using Muneris.Facebook;
using Muneris.CrashReport;
using Muneris.AppState;
using Muneris.AppVersionCheck;
using Muneris.PushNotification;
using Muneris.Takeover;
using Moon3M.Wrapper;
using Muneris.VirtualStore;

using UnityEngine;

using System.Collections;
using System.Reflection;
using Muneris.AppEvent;
using System.Linq;

/// <summary>
/// A dispatcher that type-tests its callback, as VirtualStoreUnityMessageHandler does, finds
/// IPurchaseStatusCallback and IProductMessageCallback here but not IVirtualStoreCallback or
/// ISubscriptionStatusCallback, so query and subscription results skip this object.
/// </summary>
public class M3Callback : IAppEventCallback, IAppStateCallback, IAppVersionCheckCallback, IBannerAdCallback, IMunerisCallback, ITextMessageCallback, IUntypedMessagecallback, ICrashReportCallback, IFacebookApiCallback, IFacebookDialogCallback, IFacebookSessionCallback, IPushMessageCallback, IPushNotificationCallback, ITakeoverCallback, IProductMessageCallback, IPurchaseStatusCallback
{
	/// <summary>
	/// Chooses which AppStateConflict method OnAppStateConflict calls: Replace calls Replace(),
	/// Restore calls Restore().
	/// </summary>
	public enum AppStateConflictResolution
	{
		Replace,
		Restore
	};

	/// <summary>
	/// Left unset it holds Replace, the enum's first value (0); it is read only when a conflict
	/// arrives, so changing it affects only later conflicts.
	/// </summary>
	public AppStateConflictResolution ConflictResolution { set; get; }
	/// <summary>
	/// Null until the first OnBannerAdLoad; each later load overwrites it, while dismiss and fail
	/// leave it as it was.
	/// </summary>
	public BannerAdResponse BannerAdResponse { get; private set; }

	// Banner Ad Callback //
	public void OnBannerAdInit(BannerAdEvent bannerAdEvent)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent);
	}
	
	public void OnBannerAdLoad(BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent, bannerAdResponse);
		BannerAdResponse = bannerAdResponse;
	}
	
	public void OnBannerAdDismiss(BannerAdEvent bannerAdEvent)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent);
	}
	
	public void OnBannerAdFail(BannerAdEvent bannerAdEvent, MunerisException e)
	{
		Log("brown", MethodBase.GetCurrentMethod(), bannerAdEvent, e);
	}

	// AppVersion Callback //
	public void OnNewVersionAvailable(NewAppVersion newAppVersion)
	{
		Log("red", MethodBase.GetCurrentMethod());
	}

	// Push Message Callback

	public void OnPushMessageReceive(PushMessage pushMessage)
	{
		Debug.Log("+++++++++ PUSH MESSAGE RECIEVE ++++++++++++" );
		Log("yellow", MethodBase.GetCurrentMethod(), pushMessage);
		// The push, untyped and text handlers all write the same CachedTextMsg field, so whichever
		// message arrives last replaces the text of the others.
		Manager.UserProfileManager.CachedTextMsg = pushMessage.ToString();
	}
	//Untyped

	public void OnUntypedMessageReceive(Message message)
	{
		Debug.Log("+++++++++ UNTYPED MESSAGE RECIEVE ++++++++++++" );
		Log("olive", MethodBase.GetCurrentMethod(), message);
		Manager.UserProfileManager.CachedTextMsg = message.ToString();
	}

	// TextMessage
	public void OnTextMessageReceive(TextMessage textMessage)
	{
		Debug.Log("+++++++++ PUSH TEXT RECIEVE ++++++++++++" );
		Log("olive", MethodBase.GetCurrentMethod(), textMessage);
		Manager.UserProfileManager.CachedTextMsg = textMessage.ToString();
	}

	// IPushNotificationCallback //
	public void OnGooglePushRegister(string registrationId)
	{
		Log("white", MethodBase.GetCurrentMethod(), registrationId);
	}
	
	public void OnGooglePushUnregister(string registrationId)
	{
		Log("white", MethodBase.GetCurrentMethod(), registrationId);
	}
	
	public void OnGooglePushRegistrationFail(PushRegistrationException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), e);
	}
	
	public void OnPushRegister(string registrationId)
	{
		Log("white", MethodBase.GetCurrentMethod(), registrationId);
	}
	
	public void OnPushRegistrationFail(PushRegistrationException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), e);
	}

	// Crash Report Callback //
	public void OnPreviousCrashDetect()
	{
		Log("yellow", MethodBase.GetCurrentMethod());
	}

	// App State Callback //
	public void OnAppStateBackupComplete(string owner)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner);
	}
	
	public void OnAppStateBackupFail(string owner, AppStateException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner);
	}
	
	public void OnAppStateRestoreComplete(string owner)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner);
	}
	
	public void OnAppStateRestoreFail(string owner, AppStateException e)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner, e);
	}
	
	public void OnAppStateConflict(string owner, AppStateConflict appStateConflict)
	{
		Log("white", MethodBase.GetCurrentMethod(), owner, appStateConflict);
		// Any value other than Replace takes the Restore branch; exactly one of the two methods is
		// called per conflict.
		if (ConflictResolution == AppStateConflictResolution.Replace) {
			appStateConflict.Replace();			
		} else {
			appStateConflict.Restore();
		}
	}

	public void OnProductMessageReceive (ProductMessage productMessage)
	{
		Debug.Log("+++++++++ ON PRODUCT RECIEVE ++++++++++" );
		Debug.Log("Source: " + productMessage.Source);
		
		// CachedMsg is replaced with this message's text on every product message, while the coins
		// below accumulate.
		Manager.UserProfileManager.CachedMsg = productMessage.GetText("");
		foreach (ProductPackageBundle package in productMessage.ProductPackageBundles) {
			// Coins are added and never reset here: bundles of 100 and 50 in one message raise
			// CachedCoins by 150 on top of any earlier total, and a message with no bundles leaves
			// it unchanged.
			Manager.UserProfileManager.CachedCoins += (int)package.Quantity;
			Debug.Log("cached coins=" + Manager.UserProfileManager.CachedCoins);
		}
		
		// Logged only after the caches are updated, so an exception while reading bundles leaves
		// no log entry for this call.
		Log("green", MethodBase.GetCurrentMethod(), productMessage);
	}

	public void OnEvent (string eventName, Hashtable args)
	{
		Debug.Log("+++++++++ ON EVENT ++++++++++++" );
		Log("green", MethodBase.GetCurrentMethod(), args);
	}

	// Purchase Status Callback //
	public void OnPurchaseComplete(ProductPackage productPackage)
	{
		Debug.Log(">>>>>> OnProductPurchaseComplete ++++++++++++" );
		Debug.Log("Name: " + productPackage.Name);
		Debug.Log("ObjectId: " + productPackage.ObjectId);
		Debug.Log("PackageId: " + productPackage.PackageId);
		Log("green", MethodBase.GetCurrentMethod(), productPackage);
		// Only PackageId is passed to the wrapper; Name and ObjectId are printed above for
		// debugging.
		Manager.M3Wrapper.onPurchaseSucceeded(productPackage.PackageId);
	}
	
	public void OnPurchaseFail(ProductPackage productPackage, VirtualStoreException e)
	{
		Debug.Log(">>>>>> OnProductPurchaseFail ++++++++++++" );
		Log("green", MethodBase.GetCurrentMethod(), productPackage, e);
		// The wrapper receives the failure's message text, not the exception object.
		Manager.M3Wrapper.onPurchaseFailed(productPackage.PackageId, e.Message);
	}
	
	public void OnPurchaseCancel(ProductPackage productPackage)
	{
		Debug.Log(">>>>>> OnProductPurchaseCancel ++++++++++++" );
		Log("green", MethodBase.GetCurrentMethod(), productPackage);
		Manager.M3Wrapper.onPurchaseCancelled(productPackage.PackageId);
	}

	// Virtual Store Restore Callback //
	public void OnPurchaseRestoreComplete(ArrayList productPackages)
	{
		Debug.Log(">>>>>> OnProductRestoreComplete ++++++++++++" );
		// Restore results are only logged; the wrapper is not told about restored packages on this
		// path.
		Log("green", MethodBase.GetCurrentMethod(), productPackages);
	}
	
	public void OnPurchaseRestoreFail(VirtualStoreException e)
	{
		Debug.Log(">>>>>> OnProductRestoreFail ++++++++++++" );
		Log("green", MethodBase.GetCurrentMethod(), e);
	}

	// Facebook Session Callback //
	public void OnFacebookLogin()
	{
		Log("red", MethodBase.GetCurrentMethod());
	}
	
	public void OnFacebookLogout()
	{
		Log("red", MethodBase.GetCurrentMethod());
	}
	
	public void OnFacebookCancelLogin()
	{
		Log("red", MethodBase.GetCurrentMethod());
	}
	
	public void OnFacebookSessionFail(System.Exception e)
	{
		Log("red", MethodBase.GetCurrentMethod(), e);
	}
	
	// Facebook Dialog Callback //
	public void OnFacebookDialogDialogResponse(Hashtable value, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), value, cargo);
	}
	
	public void OnFacebookDialogFail(System.Exception e, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), cargo);
	}
	
	public void OnFacebookDialogCancel(Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), cargo);
	}
	
	
	// Facebook Api Callback //
	public void OnFacebookApiResponse(Hashtable graphObject, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), graphObject, cargo);
	}
	
	public void OnFacebookApiFail(FacebookApiException e, Hashtable cargo)
	{
		Log("red", MethodBase.GetCurrentMethod(), e, cargo);
	}

	// Takeover Callback //
	public void OnTakeoverRequestStart(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
		// RequestStart, Loaded and Dismiss hand the same event on to the wrapper; Fail and
		// RequestEnd below are only logged.
		Manager.M3Wrapper.OnTakeoverRequestStart(takeoverEvent);
	}
	
	public void OnTakeoverLoaded(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
		Manager.M3Wrapper.OnTakeoverLoaded(takeoverEvent);
	}
	
	public void OnTakeoverDismiss(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
		Manager.M3Wrapper.OnTakeoverDismissed(takeoverEvent);
	}
	
	public void OnTakeoverFail(TakeoverEvent takeoverEvent, MunerisException munerisException)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent, munerisException);
	}
	
	public void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent)
	{
		Log("red", MethodBase.GetCurrentMethod(), takeoverEvent);
	}

	/// <summary>
	/// The color argument is only text placed in the first log line; params collects any extra
	/// arguments, so a call with none gets an empty array.
	/// </summary>
	private void Log(string color ,MethodBase method, params object[] parameters)
	{
		Debug.Log (string.Format ("color {0} method {1} params{2}", color, method.Name, parameters));

		// Null entries become "null" so GetType is never called on null; others become their type
		// name and ToString, e.g. the string "abc" yields "paramType:String value:abc".
		var paramTexts = parameters.Select (p => p == null ? "null" : string.Format("paramType:{0} value:{1}", p.GetType().Name, p.ToString())); 
		// Entries are joined by newlines inside a starred block; with no parameters the parameters
		// section is empty.
		Debug.Log(string.Format("*************\n [M3Callback] \n method:{0} \n parameters:{1} \n*************", method.Name, string.Join("\n", paramTexts.ToArray())));
	}
}
