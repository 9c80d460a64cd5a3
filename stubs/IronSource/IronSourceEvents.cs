// Stand-in for the IronSource ads SDK's IronSourceEvents: the static events the game subscribes to.
// IronSource (the agent stand-in) raises them at once when an ad is shown.
using System;
using System.Collections.Generic;

public static class IronSourceEvents
{
    // Availability changes and the offerwall's opened/credited events never happen here (no network,
    // no offerwall), so those events are never raised.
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

    public static event Action onInterstitialAdClosedEvent;
#pragma warning restore 0067

    internal static void RaiseRewardedVideoOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RaiseRewardedVideoStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
    internal static void RaiseRewardedVideoEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
    internal static void RaiseRewardedVideoRewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RaiseRewardedVideoClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RaiseOfferwallShowFailed(IronSourceError error) { if (onOfferwallShowFailedEvent != null) onOfferwallShowFailedEvent(error); }
    internal static void RaiseGetOfferwallCreditsFailed(IronSourceError error) { if (onGetOfferwallCreditsFailedEvent != null) onGetOfferwallCreditsFailedEvent(error); }
    internal static void RaiseInterstitialClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
}
