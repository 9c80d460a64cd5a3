// Stand-in for the IronSource ads SDK's IronSourceEvents: the static events the game subscribes to.
// IronSource (the agent stand-in) raises them at once when an ad is shown.
using System;
using System.Collections.Generic;

public static class IronSourceEvents
{
    // Only a rewarded video's rewarded and closed events and an interstitial's closed event are raised;
    // the others have handlers that do nothing, or never happen here (no network, no offerwall).
#pragma warning disable 0067
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onOfferwallOpenedEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;
    public static event Action onOfferwallClosedEvent;

    public static event Action onInterstitialAdClosedEvent;
#pragma warning restore 0067

    internal static void RaiseRewardedVideoRewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RaiseRewardedVideoClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RaiseInterstitialClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
}
