// Stand-in for the Muneris 2 SDK (ads, offers, messages, analytics, billing). No ads (a request is printed and never
// answered) and no offers; analytics and
// requests are printed. Messages come only from the MUNERIS_MESSAGES setting ("credits|reason;..."), once a run;
// GetCargo answers the MUNERIS_CARGO setting. A purchase is not paid: the cancel message goes to
// eventMessageTarget a frame later, through purchaseAnswer, which only a test replaces.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Muneris : MonoBehaviour
{
	public enum MessageType
	{
		VIRTUAL_GOODS,
		INCENTIVIZED
	}

	public enum AdAlignment
	{
		TOP_CENTER
	}

	public interface MessageListener
	{
		void OnMessagesFailed(string error);
		void OnMessagesReceived(Message[] messages);
	}

	public interface TakeoverListener
	{
		void DidFailedToLoadTakeover();
		void DidFinishedLoadingTakeover();
		void OnDismissTakeover();
		bool ShouldShowTakeover();
	}

	public interface AdListener
	{
		void OnBannerClosed();
		void OnBannerFailed(string error);
		void OnBannerLoaded();
	}

	public interface OfferListener
	{
	}

	public class Message
	{
		private readonly long credits;
		private readonly string reason;

		public Message(long credits, string reason)
		{
			this.credits = credits;
			this.reason = reason;
		}

		public string GetText() { return credits + " credits"; }
		public string GetReason() { return reason; }
		public long GetCredits() { return credits; }
	}

	private static Muneris instance;
	private static bool messagesDelivered;

	/// <summary>The message the store answers a purchase with: the name of a method of eventMessageTarget.</summary>
	public static Func<string, string> purchaseAnswer = packageKey => "onPurchaseCancelled";

	public GameObject eventMessageTarget;

	void Awake()
	{
		instance = this;
	}

	private static void Print(string text)
	{
		Console.WriteLine("[Muneris] " + text);
	}

	public static void LogEventParams(string eventName, params object[] keyValues)
	{
		Print("event " + eventName + " " + string.Join(" ", Array.ConvertAll(keyValues, v => Convert.ToString(v))));
	}

	public static void CompleteAction(string actionName)
	{
		Print("action " + actionName);
	}

	public static void RequestPurchase(string packageKey)
	{
		Print("purchase " + packageKey);
		instance.StartCoroutine(instance.Answer(packageKey));
	}

	private IEnumerator Answer(string packageKey)
	{
		yield return null;
		eventMessageTarget.SendMessage(purchaseAnswer(packageKey), packageKey);
	}

	public static void CheckMessages(MessageType[] types, MessageListener listener)
	{
		Print("check messages");
		string setting = Environment.GetEnvironmentVariable("MUNERIS_MESSAGES");
		List<Message> messages = new List<Message>();
		if (!messagesDelivered && !string.IsNullOrEmpty(setting))
		{
			foreach (string entry in setting.Split(';'))
			{
				string[] parts = entry.Split('|');
				messages.Add(new Message(long.Parse(parts[0]), parts.Length > 1 ? parts[1] : ""));
			}
			messagesDelivered = true;
		}
		listener.OnMessagesReceived(messages.ToArray());
	}

	public static string GetCargo()
	{
		return Environment.GetEnvironmentVariable("MUNERIS_CARGO") ?? "";
	}

	public static bool HasOffers()
	{
		return false;
	}

	public static void ShowOffers(OfferListener listener)
	{
		Print("offers: none");
	}

	public static void LoadAds(string zone, AdListener listener, AdAlignment alignment)
	{
		Print("banner " + zone + " " + alignment + ": no ads");
	}

	public static void CloseAds()
	{
		Print("banner closed");
	}

	public static void LoadTakeover(string zone, TakeoverListener listener)
	{
		Print("takeover " + zone + ": no ads");
	}

	public static void ShowMoreApps()
	{
		Print("more apps");
	}

	public static void ShowCustomerSupport()
	{
		Print("customer support");
	}
}
