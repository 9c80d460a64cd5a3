/*
 * Drives the lobby and the match through command lists run by Play, then checks both the saved
 * PlayerData in Global.pData and the text the UI prints. Each test boots a fresh game, and a
 * second Play.Boot(Play.Dir) reloads from the save directory to check what survives a restart or
 * the time spent closed. The helpers total the cards across equipment lists and champions so a box
 * opening can be checked against exact counts. LobbyWithBox plants a box in a slot by saving and
 * rebooting. Real time keeps running during a test, so timed checks use ranges that allow a second
 * or a minute of drift.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The lobby's extras: reward boxes, ads, settings, recommended games, farming mode,
/// the tier-up panel and local notifications.</summary>
public class RewardTests
{
    /// <summary>
    /// Looks up a localised string by its index in Global.Strings, so the assertions follow the
    /// current language.
    /// </summary>
    static string S(int i) { return Global.Strings[i].text; }

    /// <summary>
    /// Totals currentCard over every item in the four equipment lists. A fresh save totals zero,
    /// which lets the box tests compare against exact counts.
    /// </summary>
    static int ItemCards()
    {
        Item[][] lists = { Global.pData.Items_AD, Global.pData.Items_AP, Global.pData.Items_Armors, Global.pData.Items_Acc };
        return lists.Sum(l => l.Sum(it => it.currentCard));
    }

    static int SkillCards()
    {
        // Totals the skill card counts, summed per champion and then over all champions.
        return Global.pData.Champs.Sum(c => c.skill_Cards.Sum());
    }

    // A lobby started from a save that holds a box in this slot.
    static void LobbyWithBox(int slot, int tier, TimeSpan wait)
    {
        // The first boot creates a save to edit. The reboot from Play.Dir then makes the lobby
        // read the box from disk, as a real restart would.
        Play.Boot();
        PlayerData.BoxSlot s = Global.pData.boxSlot[slot];
        s.bEmpty = false;
        s.tier = tier;
        // The wait is stored in TimeSpan ticks, so four seconds becomes 40,000,000.
        s.remainTime = wait.Ticks;
        PlayerData.Save();
        Play.Boot(Play.Dir);
    }

    static void StartSoloMatch()
    {
        Play.Run("press btn_OpenSelectMode", "press btn_AI", "wait 0.1", "press btn_AI", "wait 0.2");
        Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SlotBoxShowsItsTimeCountsDownInRealTimeThenOpensIntoTheEquipmentList()
    {
        // boxSlot is zero-based and the UI names are one-based, so slot index 1 appears as
        // RewardBox_2.
        LobbyWithBox(1, 2, TimeSpan.FromSeconds(4));
        string shown = Play.Run("wait 0.5", "press RewardBox_2", "show");
        Assert.Contains("RewardBox_2/OpenText: 00:00:02", shown);
        // The panel text joins the string and the time with a literal backslash-n, as the show
        // output prints it.
        Assert.Contains("GetItem_Panel/txt_Info: " + S(17) + "\\n00:00:02", shown);
        Assert.Contains("btn_ReduceTime/Label: " + S(18), shown);
        Assert.False(Commands.Find("btn_Open").activeSelf);  // a waiting box does not open

        Time.timeScale = 0;                                  // as in a paused match: real time still runs
        // After three more seconds the four-second wait is over, so both the box and the open
        // button show the ready text.
        shown = Play.Run("wait 3", "show");
        Assert.Contains("RewardBox_2/OpenText: " + S(16), shown);
        Assert.Contains("btn_Open/Label: " + S(16), shown);

        shown = Play.Run("press btn_Open", "show", "press btn_Close", "press btn_Inventory", "wait 0.1", "show");
        Assert.True(Global.pData.boxSlot[1].bEmpty);
        Assert.Contains("RewardBox_2/txt_State: " + S(15), shown);
        // Adds up every card count the inventory prints, matching the digits between "/txt_Card: "
        // and the next slash. The on-screen list and the save must agree.
        int listed = Regex.Matches(shown, @"/txt_Card: (\d+)/").Sum(m => int.Parse(m.Groups[1].Value));
        Assert.Equal(15, listed);                            // tier 2: three items, five cards each
        Assert.Equal(15, ItemCards());
    }

    // A save written 2 h ago, and 2 h in the background: an hour's box, shop list and RP wait are over.
    [Fact]
    public void WaitsRunOnWhileTheGameIsClosedOrInTheBackground()
    {
        LobbyWithBox(1, 1, TimeSpan.FromHours(1));
        PlayerData d = Global.pData;
        d.ShopList[0].bSoldout = true;
        d.refreshShopList = d.rpCooltime = TimeSpan.FromHours(1).Ticks;
        // savedTime is moved two hours back, so the load counts two hours as passed: the one-hour
        // box and the RP wait run out, and the shop list refreshes.
        d.savedTime = DateTime.UtcNow.AddHours(-2).Ticks;
        // IncludeFields makes System.Text.Json write public fields, which it skips by default.
        File.WriteAllText(Path.Combine(Play.Dir, "PlayerData.json"), JsonSerializer.Serialize(d, new JsonSerializerOptions { IncludeFields = true }));
        Play.Boot(Play.Dir);
        d = Global.pData;
        Assert.Contains("RewardBox_2/OpenText: " + S(16), Play.Run("show"));
        Assert.False(d.ShopList[0].bSoldout);
        // Two hours have passed against a one-hour refresh, yet the timer is expected between 29
        // and 30 minutes rather than zero. The extra minute covers the test's own run time.
        Assert.InRange(d.refreshShopList, TimeSpan.FromMinutes(29).Ticks, TimeSpan.FromMinutes(30).Ticks);
        // The RP cooldown ends at zero, not below it.
        Assert.Equal(0, d.rpCooltime);

        d.boxSlot[2] = new PlayerData.BoxSlot { bEmpty = false, tier = 1, remainTime = TimeSpan.FromHours(1).Ticks };
        Play.Run("pause");
        // While the game is paused, savedTime moves two hours earlier. On resume those hours count
        // as time in the background, so the new one-hour box at index 2 (RewardBox_3) is ready.
        d.savedTime -= TimeSpan.FromHours(2).Ticks;
        Assert.Contains("RewardBox_3/OpenText: " + S(16), Play.Run("resume", "wait 0.1", "show"));
    }

    [Theory]
    [InlineData(0, 4, 0)]
    [InlineData(5, 100, 8)]
    public void OpeningABoxGivesItemAndSkillCardsByTier(int tier, int itemCards, int skillCards)
    {
        Play.Boot();
        Global.pData.boxSlot[0].tier = tier;                 // the new save's ready box, as this tier
        Play.Run("press RewardBox_1", "press btn_Open");
        Assert.Equal(itemCards, ItemCards());
        Assert.Equal(skillCards, SkillCards());
        Assert.True(Global.pData.boxSlot[0].bEmpty);
    }

    [Fact]
    public void ShopBoxIsBoughtWithRpAndRefusedWithout()
    {
        Play.Boot();
        // With no RP the purchase is refused. The panel still shows the 5 RP price, and no cards
        // are added.
        string shown = Play.Run("press btn_Shop", "press HextechBox_1", "press btn_Open", "show");
        Assert.Contains("txt_notice: " + S(20), shown);
        Assert.Contains("GetItem_Panel/txt_Info: 5 RP", shown);
        Assert.Equal(0, ItemCards());

        // With 7 RP the 5 RP box leaves 2, and it pays 15 item cards and 2 skill cards.
        Global.pData.rp = 7;
        Play.Run("press btn_Open");
        Assert.Equal(2, Global.pData.rp);
        Assert.Equal(15, ItemCards());
        Assert.Equal(2, SkillCards());
        Assert.False(Global.pData.boxSlot[0].bEmpty);        // a shop box takes no slot
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void AdRewardPaysTheEffectOfItsType(int type)
    {
        Play.Boot();
        // The IP before any reward. Case 4 uses it to measure what the ad paid.
        int ip = Global.pData.ip;
        string shown;
        switch (type)
        {
            case 0:     // the ad box: free, any of tiers 1 to 3, no slot used
                Play.Run("press btn_ADBox", "press btn_Open");
                Assert.Contains(ItemCards(), new[] { 9, 15, 32 });  // tier 1, 2 or 3
                Assert.Equal(0, Global.pData.rp);
                Assert.False(Global.pData.boxSlot[0].bEmpty);
                break;
            case 1:     // a slot box's wait cut by 30 minutes
                // Three hours less 30 minutes leaves 150 minutes. Moments pass before the check,
                // so the range starts at 149 and the panel reads 02:29.
                Global.pData.boxSlot[0].remainTime = TimeSpan.FromHours(3).Ticks;
                shown = Play.Run("press RewardBox_1", "press btn_ReduceTime", "show");
                Assert.InRange(Global.pData.boxSlot[0].remainTime, TimeSpan.FromMinutes(149).Ticks, TimeSpan.FromMinutes(150).Ticks);
                Assert.Contains("\\n02:29:", shown);
                Assert.Contains("txt_notice: " + S(33), shown);
                break;
            case 2:     // after a won match: IP tripled and the box one tier up
                StartSoloMatch();
                Play.Run("call GameEngine GameResult 0");
                // Read before the upgrade, so the new values can be checked against them. For
                // example, 100 IP would become 300.
                int rewardIp = GameEngine.engine.reward_ip, tier = GameEngine.engine.reward_boxTier;
                shown = Play.Run("press btn_BoxUpgrade", "show");
                Assert.Equal(rewardIp * 3, GameEngine.engine.reward_ip);
                Assert.Contains("txt_ip: " + rewardIp * 3, shown);
                Assert.Equal(tier + 1, GameEngine.engine.reward_boxTier);
                // The upgrade button hides once used, so the bonus is paid only once.
                Assert.False(GameEngine.engine.btn_Upgrade.activeSelf);
                break;
            case 3:     // after a lost match: the match goes on, once
                StartSoloMatch();
                // The player is marked dead first so the revive can be seen. Continuing clears
                // bDead, restores full HP, restarts the match and disables its own button.
                GameEngine.Players[0].bDead = true;
                Play.Run("call GameEngine GameResult 1", "press btn_Continue");
                Assert.False(GameEngine.Players[0].bDead);
                Assert.Equal(GameEngine.Players[0].MaxHP, GameEngine.Players[0].CurrentHP);
                Assert.True(GameEngine.engine.bGameStart);
                Assert.Equal(1800000000L, GameEngine.engine.limitTime);
                Assert.False(GameEngine.engine.btn_Continue.GetComponent<UIButton>().enabled);
                break;
            case 4:     // free IP from the shop
                shown = Play.Run("press btn_Shop", "press btn_FreeIP", "show");
                // The free IP falls between 800 and 1999, and the notice formats the amount gained
                // into its string.
                Assert.InRange(Global.pData.ip - ip, 800, 1999);
                Assert.Contains("txt_IP: " + Global.pData.ip, shown);
                Assert.Contains("txt_notice: " + string.Format(S(27), Global.pData.ip - ip), shown);
                break;
            case 5:     // free RP, then its cooldown refuses another
                // The second press comes during the cooldown, so rp stays at 1. The cooldown left
                // is at most one second below Global.rpCooltime.
                shown = Play.Run("press btn_FreeRP_3", "press btn_FreeRP_3", "show");
                Assert.Equal(1, Global.pData.rp);
                Assert.InRange(Global.pData.rpCooltime, Global.rpCooltime - TimeSpan.TicksPerSecond, Global.rpCooltime);
                Assert.Contains("txt_notice: " + string.Format(S(25), 1), shown);
                break;
        }
        Assert.False(Ads.bReserveAD);                        // each watch pays once
    }

    [Fact]
    public void OfferwallIsNotAvailableAndSaysSo()
    {
        Play.Boot();
        // The offerwall only posts a notice and pays nothing.
        string shown = Play.Run("press btn_OfferWall", "show");
        Assert.Contains("txt_notice: " + S(35), shown);
        Assert.Equal(0, Global.pData.rp);
    }

    [Fact]
    public void MatchBoxGoesToTheFirstEmptySlotWithItsTierWaitAndIsRefusedWhenFull()
    {
        Play.Boot();
        // Index 0 holds the new save's ready box, and index 2 is filled by hand, so the first
        // empty slot is index 1.
        Global.pData.boxSlot[2].bEmpty = false;
        StartSoloMatch();
        Play.Run("call GameEngine GameResult 0");
        // The tier is forced to 3 after the result, so its wait can be checked: six hours, less up
        // to one second.
        GameEngine.engine.reward_boxTier = 3;
        Play.Run("press btn_Exit_Win", "wait 0.1");
        Assert.False(Global.pData.boxSlot[1].bEmpty);
        Assert.Equal(3, Global.pData.boxSlot[1].tier);
        Assert.InRange(Global.pData.boxSlot[1].remainTime, TimeSpan.FromHours(6).Ticks - TimeSpan.TicksPerSecond, TimeSpan.FromHours(6).Ticks);
        Assert.True(Global.pData.boxSlot[3].bEmpty);

        // With indices 0 to 3 all taken, the win shows the no-reward box and the exit stores
        // nothing. Index 1 keeps tier 3 and index 2 keeps the default 0.
        Global.pData.boxSlot[3].bEmpty = false;
        StartSoloMatch();
        Play.Run("call GameEngine GameResult 0");
        Assert.True(GameEngine.engine.box_NotReward.activeSelf);
        Assert.False(GameEngine.engine.box_Reward.activeSelf);
        Play.Run("press btn_Exit_Win", "wait 0.1");
        Assert.Equal(3, Global.pData.boxSlot[1].tier);
        Assert.Equal(0, Global.pData.boxSlot[2].tier);
    }

    [Fact]
    public void SoundButtonMutesTheAudioAndTheChoiceOutlastsARestart()
    {
        Play.Boot();
        // The button sets Global.bMute, turns off the SFX source and swaps in the off icon.
        Play.Run("press btn_Settings", "press btn_BGM");
        Assert.True(Global.bMute);
        Assert.False(Global.SFX.enabled);
        Assert.Equal("Icon_SoundOff", GameObjectSprite("btn_BGM"));

        // After a reboot the mute choice is still set and is applied to the UI manager's audio
        // source as well.
        Play.Boot(Play.Dir);
        Assert.True(Global.bMute);
        Assert.False(Global.SFX.enabled);
        Assert.False(UIManager.uiManager.GetComponent<AudioSource>().enabled);
        Play.Run("press btn_Settings", "press btn_BGM");
        Assert.False(Global.bMute);
        Assert.True(Global.SFX.enabled);
    }

    static string GameObjectSprite(string name)
    {
        // Returns the sprite name of the named object's UISprite, used to check the icons that the
        // settings buttons swap.
        return Commands.Find(name).GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void PauseWithABoxTimerRunningSendsANotificationUnlessTheyAreSwitchedOff()
    {
        LobbyWithBox(2, 4, TimeSpan.FromHours(1));
        // Play.Capture returns what the action logs. Pausing schedules a notification for the
        // remaining box time, matched as 00:59:5x because a few seconds pass first.
        string said = Play.Capture(() => EngineHost.SendToAll("OnApplicationPause", true));
        Assert.Matches(@"\[notification\] in 00:59:5\d\.?\d*: " + Global.BoxName[4].text + " / " + S(16), said);
        said = Play.Capture(() => EngineHost.SendToAll("OnApplicationPause", false));
        Assert.Contains("[notification] cancel all", said);

        // Once notifications are switched off, a pause schedules none.
        Play.Run("press btn_Settings", "press btn_Notify");
        Assert.Equal("Icon_NotiOff", GameObjectSprite("btn_Notify"));
        said = Play.Capture(() => EngineHost.SendToAll("OnApplicationPause", true));
        Assert.DoesNotContain("[notification] in", said);
    }

    [Fact]
    public void LanguageChoiceReloadsTheLobbyInThatLanguage()
    {
        Play.Boot();
        // Choosing a language reloads the lobby in it. Global.Language becomes 0 for the first
        // choice and 1 for the second, and the second is also stored in PlayerPrefs.
        string shown = Play.Run("press btn_Settings", "press btn_Language", "press ko", "wait 0.1", "show");
        Assert.Equal(0, Global.Language);
        Assert.Contains("btn_Main: 대전", shown);
        Assert.Contains("RewardBox_1/OpenText: 열기", shown);

        shown = Play.Run("press btn_Settings", "press btn_Language", "press en", "wait 0.1", "show");
        Assert.Equal(1, Global.Language);
        Assert.Contains("btn_Main: Battle", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("Language", -1));
    }

    [Fact]
    public void SettingsLinksRankingAndAchievementsReachTheirServices()
    {
        Play.Boot();
        // Each button's effect is read from the log: two open a store or web page, and the ranking
        // and achievement buttons log gpgs calls to show their UIs.
        string said = Play.Run("press btn_Settings", "press btn_Rating", "press btn_Facebook", "press btn_Ranking", "press btn_Achivement");
        Assert.Contains("OpenURL: market://details?id=", said);
        Assert.Contains("OpenURL: https://www.facebook.com/", said);
        Assert.Contains("[gpgs] ShowLeaderboardUI", said);
        Assert.Contains("[gpgs] ShowAchievementsUI", said);
    }

    [Fact]
    public void ShareOpensTheChooserAndPaysItsRpOnce()
    {
        Play.Boot();
        Play.Run("press btn_Settings", "wait 0.1");
        Assert.True(Commands.Find("shareEvent").activeSelf);
        // Two presses open the Android chooser twice but pay 3 RP once, and then the shareEvent
        // marker hides.
        string said = Play.Run("press btn_Share", "press btn_Share");
        Assert.Contains("Call(startActivity, android.content.Intent.createChooser())", said);
        Assert.Equal(3, Global.pData.rp);
        Assert.False(Commands.Find("shareEvent").activeSelf);

        // The payment notice appears only after the app resumes from the chooser, which is
        // simulated here by a pause-false message.
        Play.Capture(() => EngineHost.SendToAll("OnApplicationPause", false));   // back from the chooser
        string shown = Play.Run("show");
        Assert.Contains("txt_notice: " + string.Format(S(25), 3), shown);
        Assert.Contains("txt_RP: 3", shown);
    }

    [Fact]
    public void RecommendedGameOpensItsStoreAndPaysRpOnce()
    {
        Play.Boot();
        // Taking the reward opens the store, pays 3 RP after about a second and sets
        // RecommendGame[0]. The later goGame press then only opens the store.
        string said = Play.Run("press btn_Recommend", "wait 0.1", "press getRP", "wait 1.1", "show");
        Assert.Contains("OpenURL: market://details?id=", said);
        Assert.Contains("txt_notice: " + string.Format(S(25), 3), said);
        Assert.Equal(3, Global.pData.rp);
        Assert.True(Global.pData.RecommendGame[0]);

        said = Play.Run("press goGame");
        Assert.Contains("OpenURL: market://details?id=", said);
        Assert.Equal(3, Global.pData.rp);
    }

    [Fact]
    public void FarmingModeSwitchExplainsItselfOnceAndMatchesTheAIToTheChampion()
    {
        Play.Boot();
        // The AI copies this rating when farming mode turns on.
        Global.MySelectedChampion.farming_mmr = 1700;
        Play.Run("press btn_OpenSelectMode", "press btn_Farming");
        Assert.True(Global.bFarmingMode);
        Assert.True(UIManager.uiManager.Popup_Farming.activeSelf);
        Assert.True(UIManager.uiManager.farming_Check.activeSelf);
        Assert.Equal(1700, Global.pData.AI.rating);

        // Turning farming off restores the AI rating to ai_rating, hides the popup and the check
        // mark, and stores the choice as the string False.
        Play.Run("press btn_OK", "press btn_Farming");
        Assert.False(Global.bFarmingMode);
        Assert.False(UIManager.uiManager.Popup_Farming.activeSelf);
        Assert.False(UIManager.uiManager.farming_Check.activeSelf);
        Assert.Equal(Global.pData.ai_rating, Global.pData.AI.rating);
        Assert.Equal("False", PlayerPrefs.GetString("Farming", ""));
    }

    [Fact]
    public void TierUpPanelOpensOnceAfterAPromotion()
    {
        Play.Boot();
        Global.pData.ai_rating = 1210;                      // the last match took the player to Silver
        // Reloading the main scene opens the tier-up panel with the tier_2 icon and copies the
        // rating into ai_rating_prev.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        string shown = Play.Run("wait 0.1", "show");
        Assert.Contains("TierUp_Panel/txt_TierUp: " + S(42) + " " + S(49), shown);
        Assert.Equal("tier_2", UIManager.uiManager.img_Tier.spriteName);
        Assert.Equal(1210, Global.pData.ai_rating_prev);

        // ai_rating_prev now equals ai_rating, so a second reload leaves the panel closed.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        Play.Run("wait 0.1");
        Assert.False(UIManager.uiManager.TierUp_Panel.activeSelf);
    }
}
