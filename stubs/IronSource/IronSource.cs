// Stand-in for the IronSource ads SDK's IronSource class (IronSource.Agent). No ad network is
// reached: a rewarded video is always available and showing it plays out as a fully watched ad;
// interstitials are ready once loaded; banners only print; the offerwall is not available.
// Events are raised at once, through IronSourceEvents.
using System;

public class IronSource
{
    static readonly IronSource agent = new IronSource();

    bool interstitialReady;

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void init(string appKey)
    {
        Log("init " + appKey);
    }

    public void validateIntegration()
    {
        Log("validateIntegration");
    }

    public void shouldTrackNetworkState(bool track)
    {
        Log("shouldTrackNetworkState " + track);
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    /// <summary>Plays a rewarded video to its end: rewarded, then closed.</summary>
    public void showRewardedVideo()
    {
        Log("showRewardedVideo: watched to the end");
        IronSourceEvents.RaiseRewardedVideoRewarded(new IronSourcePlacement());
        IronSourceEvents.RaiseRewardedVideoClosed();
    }

    public void loadInterstitial()
    {
        Log("loadInterstitial");
        interstitialReady = true;
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            Log("showInterstitial: none loaded");
            return;
        }
        Log("showInterstitial");
        interstitialReady = false;
        IronSourceEvents.RaiseInterstitialClosed();
    }

    /// <summary>
    /// position is the game's IronSourceBannerPosition, which lives in src/ (a later assembly), so it
    /// is taken here as any enum value.
    /// </summary>
    public void loadBanner(IronSourceBannerSize size, Enum position)
    {
        Log("loadBanner " + size + " " + position);
    }

    public void displayBanner()
    {
        Log("displayBanner");
    }

    public void hideBanner()
    {
        Log("hideBanner");
    }

    public bool isOfferwallAvailable()
    {
        return false;
    }

    public void showOfferwall()
    {
        Log("showOfferwall: not available");
    }

    public void getOfferwallCredits()
    {
        Log("getOfferwallCredits: no offerwall");
    }

    static void Log(string line)
    {
        Console.WriteLine("[ironsource] " + line);
    }
}
