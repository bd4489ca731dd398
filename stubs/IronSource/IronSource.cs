// Plain stand-in for the ironSource SDK: the offerwall is available, opens and closes on later frames; it credits only when a test calls IronSourceEvents.RaiseOfferwallAdCredited.
using System;
using System.Collections.Generic;
using GoogleMobileAds;

public class IronSource
{
	public static readonly IronSource Agent = new IronSource();

	public void reportAppStarted() { }
	public void setUserId(string userId) { }
	public void init(string appKey) { LaterFrames.Run(1, () => IronSourceEvents.OfferwallAvailable(true)); }
	public void validateIntegration() { }
	public void onApplicationPause(bool isPaused) { }
	public void getOfferwallCredits() { }
	public bool isOfferwallAvailable() { return true; }

	public void showOfferwall()
	{
		LaterFrames.Run(1, () => IronSourceEvents.OfferwallOpened());
		LaterFrames.Run(2, () => IronSourceEvents.OfferwallClosed());
	}
}

public class IronSourceConfig
{
	public static readonly IronSourceConfig Instance = new IronSourceConfig();

	public void setClientSideCallbacks(bool status) { }
}

public class IronSourceError { }

public static class IronSourceEvents
{
	public static event Action onOfferwallOpenedEvent;
	public static event Action onOfferwallClosedEvent;
	public static event Action<IronSourceError> onOfferwallShowFailedEvent;
	public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
	public static event Action<bool> onOfferwallAvailableEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

	internal static void OfferwallAvailable(bool available) { onOfferwallAvailableEvent?.Invoke(available); }
	internal static void OfferwallOpened() { onOfferwallOpenedEvent?.Invoke(); }
	internal static void OfferwallClosed() { onOfferwallClosedEvent?.Invoke(); }

	// For tests: the offerwall reports credits (keys "credits", "totalCredits"), as after a completed offer.
	public static void RaiseOfferwallAdCredited(Dictionary<string, object> credit)
	{
		onOfferwallAdCreditedEvent?.Invoke(credit);
	}
}
