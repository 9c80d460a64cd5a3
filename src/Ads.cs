/*
 * Connects the game to the IronSource ad SDK and turns finished ads into in-game rewards. It
 * handles rewarded videos, interstitials, an offerwall and a bottom banner. Start runs the SDK
 * setup once per process, guarded by the static bReadyInit, and subscribes this instance's
 * handlers to the SDK's static events. A rewarded view runs through ShowReward, which stores the
 * reward kind, then the rewarded event, which arms bReserveAD, then the closed event, which calls
 * GetReward to pay once and save. Offerwall credits are requested at setup and after each close,
 * and they arrive through the credited event as RP.
 */
using IronSourceJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class Ads : MonoBehaviour
{
    public static int GetReward_Type = 0;
    /// <summary>
    /// Set only by the rewarded event and cleared by GetReward, so each rewarded event pays out at
    /// most once.
    /// </summary>
    public static bool bReserveAD = false;
    /// <summary>
    /// Static, so the setup and event subscriptions in Start happen once per process; an Ads
    /// component that starts later never subscribes its own handlers.
    /// </summary>
    public static bool bReadyInit = false;
    /// <summary>
    /// Number of ShowInter calls to skip before the next interstitial: ShowInter sets it to 1–3
    /// after showing one, and each rewarded event adds one.
    /// </summary>
    public static int nShowInterval = 0;

    private string android_app_id = "YOUR_ANDROID_APP_ID";
    private string ios_app_id = "YOUR_IOS_APP_ID";
    private string android_banner_id = "YOUR_ANDROID_BANNER_ID";
    private string ios_banner_id = "YOUR_IOS_BANNER_ID";

    private string appKey = "YOUR_IRONSOURCE_APP_KEY";
    void Start()
    {
        if (!bReadyInit)
        {
            IronSourceConfig.Instance.setClientSideCallbacks(true);
            IronSource.Agent.init(appKey);
            IronSource.Agent.validateIntegration();
            InintReward();
            InitInter();
            InitOfferwall();
            InitBanner();
            bReadyInit = true;
        }
    }
    #region  Reward
    void InintReward()
    {
        IronSource.Agent.shouldTrackNetworkState(true);
        // Add Rewarded Video Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }

    void RewardedVideoAdOpenedEvent()
    {

    }

    /// <summary>
    /// Payout happens on close. GetReward pays only if the rewarded event has already set
    /// bReserveAD, so closing a video that never reported a reward grants nothing.
    /// </summary>
    void RewardedVideoAdClosedEvent() //reward
    {
        UnityEngine.Debug.Log("Close AD");
        GetReward();
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        bool rewardedVideoAvailability = available;

    }

    void RewardedVideoAdStartedEvent()
    {

    }

    void RewardedVideoAdEndedEvent()
    {

    }

    /// <summary>
    /// Marks the reward as earned without paying it; the added skip means one more ShowInter call
    /// passes without an interstitial.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        UnityEngine.Debug.Log("Show Complete");

        nShowInterval++;
        bReserveAD = true;
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
    }
    #endregion
    #region OfferWall
    void InitOfferwall()
    {
        IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;
        IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        GetOfferWallReward();
    }

    void OfferwallAvailableEvent(bool canShowOfferwall)
    {

    }

    void OfferwallOpenedEvent()
    {
    }

    void OfferwallShowFailedEvent(IronSourceError error)
    {
      
    }
    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        UnityEngine.Debug.Log("I got OfferwallAdCreditedEvent, current credits = " + dict["credits"] + "totalCredits = " + dict["totalCredits"]);
        // The value is converted to int before CeilToInt, which then leaves the whole number
        // unchanged; a credit count of zero or less grants nothing and shows no notice.
        int amount = Mathf.CeilToInt(Convert.ToInt32(dict["credits"]));
        if (amount > 0)
        {
            Global.pData.GetRP(amount);
            SoundManager.PlaySound(Global.SFX, 20);
            Global.sb.Remove(0, Global.sb.Length);
            Global.SetNoticeAlarm(Global.sb.AppendFormat(Global.Strings[25].text, amount).ToString());
        }
    }

    void GetOfferwallCreditsFailedEvent(IronSourceError error)
    {
      
    }

    void OfferwallClosedEvent()
    {
        GetOfferWallReward();
    }
    #endregion
    #region Interstitial
    void InitInter()
    {
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSource.Agent.loadInterstitial();
    }
    void InterstitialAdClosedEvent()
    {
        IronSource.Agent.loadInterstitial();
    }
    #endregion
    #region Banner
    public void RequestBannerAd()
    {
    }

    /// <summary>
    /// Sizes the banner in density-independent units (pixels * 160 / dpi). Its height is 80 px on a
    /// 720-px reference, scaled to the real screen, and its width is the full screen. Example: at
    /// 2560x1440 and 320 dpi, the height is 80*2=160 px, which gives 80, and the width of 2560 px
    /// gives 1280.
    /// </summary>
    static void InitBanner()
    {
        float retio1 = UnityEngine.Screen.height / 720f;
        float area1 = 80f * retio1;
        float inch1 = 160f * area1 / UnityEngine.Screen.dpi;
        float retio2 = UnityEngine.Screen.width / 1280f;
        float area2 = 1280f * retio2;
        float inch2 = 160f * area2 / UnityEngine.Screen.dpi;
        IronSource.Agent.loadBanner(new IronSourceBannerSize((int)inch2, (int)inch1), IronSourceBannerPosition.BOTTOM);
    }

    public static void HideBanner()
    {
        IronSource.Agent.hideBanner();

    }

    IEnumerator WaitingForInitBanner()
    {
        yield return new WaitForSeconds(10);
        ShowBanner();
    }

    /// <summary>
    /// Goes through InitBanner first, so each call requests a new banner sized for the current
    /// screen before displaying it.
    /// </summary>
    public static void ShowBanner()
    {
        InitBanner();
        IronSource.Agent.displayBanner();
    }
    #endregion

    #region OFFERWALL
    public void ShowOfferWall()
    {
        if (CheckOfferWall())
        {
            IronSource.Agent.showOfferwall();
        }
        else
        {
            SoundManager.PlaySound(Global.SFX, 6);
            Global.sb.Remove(0, Global.sb.Length);
            Global.SetNoticeAlarm(Global.Strings[35].text);
        }
    }
    public void GetOfferWallReward()
    {
        IronSource.Agent.getOfferwallCredits();
    }
    public bool CheckOfferWall()
    {
        return IronSource.Agent.isOfferwallAvailable();
    }

    #endregion
    #region ADS
    public static bool AD_Loaded()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Pays the reward kind in GetReward_Type and then saves. bReserveAD is cleared before the
    /// switch, so a repeat call without a new rewarded event does nothing. A type outside 0–5
    /// matches no case: it pays nothing but still saves.
    /// </summary>
    void GetReward()
    {
        if (bReserveAD)
        {
            UnityEngine.Debug.Log("GetReward");

            bReserveAD = false;
            switch (GetReward_Type)
            {
                case 0: //tier reward
                    // Boundaries: 999 opens box 3, 1000 opens box 2 and 4000 opens box 1.
                    int ran = UnityEngine.Random.Range(0, 10000);
                    if (ran < 1000) //10%
                    {
                        Global.OpenBox(3);
                    }
                    else if (ran >= 1000 && ran < 4000) //30%
                    {
                        Global.OpenBox(2);
                    }
                    else //60%
                    {
                        Global.OpenBox(1);
                    }
                    break;
                case 1: //reduce coolTime
                    // The slot comes from Global.nReduceCooltimeBoxIndex, which has to be set
                    // before ShowReward(1); the item panel's buttons are then refreshed to match.
                    Global.pData.boxSlot[Global.nReduceCooltimeBoxIndex].remainTime -= 18000000000L; //30분 감소
                    UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>().SetButton();

                    SoundManager.PlaySound(Global.SFX, 2);
                    Global.SetNoticeAlarm(Global.Strings[33].text);
                    break;
                case 2: //3x IP
                    SoundManager.PlaySound(Global.SFX, 20);
                    // If the reward box is on screen, its tier rises by one and SettingBox redraws
                    // it. IP is then tripled (150 becomes 450) and the upgrade button is hidden.
                    if (GameEngine.engine.box_Reward.activeInHierarchy)
                    {
                        GameEngine.engine.reward_boxTier++;
                        GameEngine.engine.SettingBox(GameEngine.engine.reward_boxTier);
                    }
                    GameEngine.engine.reward_ip = GameEngine.engine.reward_ip * 3;
                    GameEngine.engine.txt_ip.text = GameEngine.engine.reward_ip.ToString();
                    GameEngine.engine.btn_Upgrade.SetActive(false);

                    SoundManager.PlaySound(Global.SFX, 20);
                    Global.SetNoticeAlarm(Global.Strings[34].text);
                    break;
                case 3: //continue
                    // Revives player 0 by flagging the continue, closing popups, resetting the
                    // player and clearing the dead and game-over flags. It also restarts the match
                    // timer, then disables and fades the continue button so it no longer responds.
                    GameEngine.engine.bContinued = true;
                    Global.CloseAllPopup();
                    GameEngine.Players[0].StartSetting();
                    GameEngine.Players[0].bDead = false;
                    GameEngine.engine.bGameOver = false;
                    GameEngine.engine.bGameStart = true;
                    GameEngine.engine.limitTime = 1800000000L;
                    GameEngine.engine.btn_Continue.GetComponent<UIButton>().enabled = false;
                    GameEngine.engine.btn_Continue.GetComponent<UISprite>().alpha = 0.3f;
                    break;
                case 4: //IP
                    // Integer Range excludes the upper bound, so the amount is 800–1999.
                    int amount = UnityEngine.Random.Range(800, 2000);
                    Global.pData.GetIP(amount);
                    SoundManager.PlaySound(Global.SFX, 20);
                    Global.sb.Remove(0, Global.sb.Length);
                    Global.SetNoticeAlarm(Global.sb.AppendFormat(Global.Strings[27].text, amount).ToString());
                    break;
                case 5: //RP
                    int amount2 = 1;
                    Global.pData.GetRP(amount2);
                    SoundManager.PlaySound(Global.SFX, 20);
                    Global.sb.Remove(0, Global.sb.Length);
                    Global.SetNoticeAlarm(Global.sb.AppendFormat(Global.Strings[25].text, amount2).ToString());

                    Global.pData.rpCooltime = Global.rpCooltime;
                    break;
            }
            PlayerData.Save();
        }
    }

    /// <summary>
    /// GetReward_Type is stored only when a video is ready, so a failed attempt leaves the previous
    /// type in place.
    /// </summary>
    public void ShowReward(int rewardtype)
    {
        if (AD_Loaded())
        {
            GetReward_Type = rewardtype;
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            SoundManager.PlaySound(Global.SFX, 6);
            Global.sb.Remove(0, Global.sb.Length);
            Global.SetNoticeAlarm(Global.Strings[35].text);
        }
    }

    /// <summary>
    /// Example: with a value of 2, the next two calls only decrement, and the third shows an ad if
    /// one is ready. If none is ready, the counter stays at 0 and the next call tries again.
    /// </summary>
    public void ShowInter()
    {
        if (nShowInterval > 0) //show Interv
        {
            nShowInterval--;
        }
        else if (IronSource.Agent.isInterstitialReady())
        {
            nShowInterval = UnityEngine.Random.Range(1, 4); //Interval random 1 ~ 3;
            IronSource.Agent.showInterstitial();
        }
    }
    #endregion
}
