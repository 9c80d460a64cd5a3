/*
 * Checks the rules behind the lobby jobs by booting the game into a fresh save folder through
 * Play, pressing buttons with host commands, and then reading both the printed labels and the
 * Global and pData state. Each test starts with Play.Boot, so figures such as the starting 5000 IP
 * come from a new save. Tests that call Play.Boot(Play.Dir) restart on the same folder to prove
 * what was written to disk. Some tests write equipment or shop offers straight into pData first,
 * which skips the IP those steps would cost through the buttons.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the lobby jobs rest on: equip and unequip, item upgrade, the shop, champion purchase
/// and the save's round trip, local and cloud.
/// </summary>
public class LobbyRuleTests
{
    /// <summary>
    /// System.Text.Json skips public fields unless IncludeFields is set, so this lets the save
    /// test's before and after snapshots cover PlayerData's fields as well as its properties.
    /// </summary>
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// Counts the selected champion's equip slots that hold an item of this type and index; a
    /// duplicate equip shows up as a count above one.
    /// </summary>
    static int WornCount(int type, int index)
    {
        return Global.MySelectedChampion.equip.Count(e => e.type == type && e.index == index);
    }

    [Fact]
    public void EquipIsRefusedWithoutIPForASecondPairOfBootsAndWhenEverySlotIsFull()
    {
        Play.Boot();
        // The accessory tab's first entry, 0_01, is the pair of boots counted below as type 3,
        // index 0.
        Play.Run("press btn_Inventory", "wait 0.1", "press btn_Acc", "wait 0.1", "press 0_01");

        // One IP short of the boots' 300 price: the equip must fail and leave both the IP and the
        // slots as they were.
        Global.pData.ip = 299;
        Assert.Contains("txt_notice: Not enough IP.", Play.Run("press btn_Equip", "show"));
        Assert.Equal(299, Global.pData.ip);
        Assert.Equal(0, WornCount(3, 0));

        // With 1000 IP the first equip goes through and costs 300 (1000 to 700); a second press of
        // the same boots is then refused, so IP stays 700 and only one pair is worn.
        Global.pData.ip = 1000;
        Play.Run("press btn_Equip");
        Assert.Contains("txt_notice: You can equip only one pair of boots.", Play.Run("press btn_Equip", "show"));
        Assert.Equal(700, Global.pData.ip);
        Assert.Equal(1, WornCount(3, 0));

        // Five more slots filled: the sixth item has no room.
        for (int i = 1; i < 6; i++)
            Global.MySelectedChampion.equip[i] = Global.pData.Items_AD[0];
        // The All tab's first entry is Long Sword (type 0, index 0), affordable with 700 IP, so
        // the refusal can only come from the full slots; the count stays at the five copies
        // written above.
        Play.Run("press btn_All", "wait 0.1", "press 0_01");
        Assert.Contains("txt_notice: All item slots are full.", Play.Run("press btn_Equip", "show"));
        Assert.Equal(700, Global.pData.ip);
        Assert.Equal(5, WornCount(0, 0));
    }

    [Fact]
    public void UpgradeIsRefusedWhenEquippingLeavesTooLittleIP()
    {
        Play.Boot();
        // 400 IP minus Long Sword's 350 leaves 50 after the equip; with 4 cards on hand only the
        // IP can block the upgrade, which the lobby tests show costs 100.
        Global.pData.ip = 400;
        Global.pData.Items_AD[0].currentCard = 4;
        Play.Run("press btn_Inventory", "wait 0.1", "press 0_01", "press btn_Equip");

        string shown = Play.Run("press btn_ItemUpgrade", "show");
        Assert.Contains("Top/txt_IP: 50", shown);
        Assert.Contains("itemInfo/txt_ItemLevel: Lv.1", shown);
        Assert.Equal(1, Global.pData.Items_AD[0].level);
    }

    [Fact]
    public void UnequipRefundsTheItemOfThatSlotAndAnEmptySlotOpensTheInventory()
    {
        Play.Boot();
        // Items go into slots 0 and 1 directly, so no IP is paid for them; CheckChampionsEquipment
        // is called so the Champ_Item slots take up these items before the presses.
        Global.MySelectedChampion.equip[0] = Global.pData.Items_AD[0];
        Global.MySelectedChampion.equip[1] = Global.pData.Items_Acc[0];
        Play.Run("call UIManager CheckChampionsEquipment", "press btn_Shop");

        // Pressing filled slot 1 refunds the accessory's 300 on top of 5000 (5300), leaves index
        // 999 in that slot, keeps slot 0's item and clears bEquipBoots.
        Play.Run("press Champ_Item_1");
        Assert.Equal(5300, Global.pData.ip);
        Assert.Equal(999, Global.MySelectedChampion.equip[1].index);
        Assert.Same(Global.pData.Items_AD[0], Global.MySelectedChampion.equip[0]);
        Assert.False(Global.MyChampion.bEquipBoots);

        // A second press now hits the emptied slot: it opens the inventory instead and refunds
        // nothing.
        Assert.Contains("Panel_Inventory: True", Play.Run("press Champ_Item_1", "is Panel_Inventory"));
        Assert.Equal(5300, Global.pData.ip);
    }

    [Fact]
    public void ShopSellsEachOfferOnceRefusesWithoutIPAndKeepsTheSale()
    {
        Play.Boot();
        // Offer 0 is Long Sword for 500; offer 1 is skill cards (bSkill) for champion 0, skill 1,
        // listed at 100.
        Global.pData.ShopList[0] = new ShopItem { type = 0, index = 0, price = 500 };
        Global.pData.ShopList[1] = new ShopItem { bSkill = true, type = 0, index = 1, price = 100 };
        Play.Run("press btn_Shop", "wait 0.1");

        // 499 is one short of offer 0's 500: nothing changes and the offer stays for sale.
        Global.pData.ip = 499;
        Assert.Contains("txt_notice: Not enough IP.", Play.Run("press 0", "show"));
        Assert.Equal((499, 0, false), (Global.pData.ip, Global.pData.Items_AD[0].currentCard, Global.pData.ShopList[0].bSoldout));

        Global.pData.ip = 1000;
        // The first press buys five Long Sword cards for 500 and marks the offer sold out; the
        // second press of the sold offer is refused, so IP stays 500 rather than 0.
        Play.Run("press 0", "press 0");
        Assert.Equal((500, 5, true), (Global.pData.ip, Global.pData.Items_AD[0].currentCard, Global.pData.ShopList[0].bSoldout));

        // Skill cards: five for five times the listed price, to that champion.
        Assert.Contains("Panel_Shop/1/txt_Price: 500", Play.Run("show"));
        // The remaining 500 IP buys exactly the skill offer at its shown 500, leaving 0 IP and
        // five cards on skill 1 of champion 0.
        Play.Run("press 1");
        Assert.Equal((0, 5), (Global.pData.ip, Global.pData.Champs[0].skill_Cards[1]));

        // Restarting on the same folder proves both sales and the spent IP were saved, not only
        // held in memory.
        Play.Boot(Play.Dir);
        Assert.True(Global.pData.ShopList[0].bSoldout && Global.pData.ShopList[1].bSoldout);
        Assert.Equal(0, Global.pData.ip);
    }

    [Fact]
    public void ShopListIsDrawnAgainWhenItsTimerEnds()
    {
        Play.Boot();
        foreach (ShopItem offer in Global.pData.ShopList)
            offer.bSoldout = true;
        // Every offer is sold out and the redraw is due in half a second.
        Global.pData.refreshShopList = TimeSpan.FromSeconds(0.5).Ticks;
        // Splitting on the sold-out label gives one more piece than there are matches, hence the
        // minus one: four sold-out labels before the timer ends.
        Assert.Equal(4, Play.Run("press btn_Shop", "wait 0.1", "show").Split("txt_Price: Sold Out").Length - 1);

        // Waiting past the half second lets the timer run out: the list is drawn again with
        // nothing sold out, the timer starts over, and the new list is already in PlayerData.json.
        string shown = Play.Run("wait 0.5", "show");

        Assert.DoesNotContain("Sold Out", shown);
        Assert.Contains("txt_refreshTimer: 29:59 until refresh", shown);
        Assert.All(Global.pData.ShopList, offer => Assert.False(offer.bSoldout));
        Assert.DoesNotContain("\"bSoldout\":true", File.ReadAllText(Path.Combine(Play.Dir, "PlayerData.json")));
    }

    [Fact]
    public void ChampionPurchaseIsRefusedWithoutIPAndOnceOwned()
    {
        Play.Boot();
        // LeBlanc, entry 1 after the scroll, costs 3150, so 3149 is one short.
        Global.pData.ip = 3149;
        Play.Run("press btn_OpenList", "move CharacterScroll -440 120", "wait 0.1");

        Assert.Contains("txt_notice: Not enough IP.", Play.Run("press btn_Buy", "show"));
        Assert.False(Global.pData.CheckOwnChampion(1));
        Assert.Equal(3149, Global.pData.ip);

        Global.pData.ip = 6000;
        // 6000 minus 3150 leaves 2850; once owned, btn_Buy is inactive, so the second press is
        // reported as not active and cannot charge again.
        Play.Run("press btn_Buy");
        Assert.Contains("btn_Buy is not active", Play.Run("press btn_Buy"));
        Assert.Equal(2850, Global.pData.ip);
        Assert.Equal(2, Global.pData.Champs.Count);
    }

    [Fact]
    public void LocalSaveKeepsEveryFigureAcrossARestart()
    {
        Play.Boot();
        PlayerData d = Global.pData;
        d.ip = 12345; d.rp = 67;
        // A second owned champion with its own figures and an owned item in slot 2 is made the
        // selected one, so the restart must restore the champion list, the selection and worn
        // items.
        ChampionInfo lucian = new ChampionInfo(2) { level = 4, exp = 20, farming_mmr = 1450 };
        lucian.skill_levels = new[] { 2, 3, 1, 2 };
        lucian.skill_Cards = new[] { 1, 2, 3, 4 };
        lucian.equip[2] = d.Items_AD[3];
        d.Champs.Add(lucian);
        d.selected_champ = 2;
        d.ai_rating = 1234; d.ai_rating_prev = 1234; d.ai_win = 5; d.ai_lose = 6; d.ai_winningstreak = 2;
        d.pvp_rating = 1111; d.pvp_rating_prev = 1111; d.pvp_win = 3; d.pvp_lose = 4; d.pvp_winningstreak = 1; d.pvp_tier = 1; d.pvp_key = 2;
        d.AI = Global.SetAI(3, 1500);
        d.boxSlot[2] = new PlayerData.BoxSlot { bEmpty = false, tier = 4, remainTime = TimeSpan.FromHours(2).Ticks };
        d.ShopList[3] = new ShopItem { bSkill = true, type = 0, index = 2, price = 100, bSoldout = true };
        d.refreshShopList = TimeSpan.FromMinutes(20).Ticks;
        d.rpCooltime = TimeSpan.FromMinutes(5).Ticks;
        d.Items_AD[3].level = 7; d.Items_AD[3].currentCard = 9; d.Items_Armors[4].currentCard = 3;
        d.RecommendGame[1] = true; d.shareEvent = true;
        // The three countdowns and savedTime keep moving across a restart, so they are kept aside,
        // checked with a tolerance and put back before the JSON comparison.
        long[] timers = { d.boxSlot[2].remainTime, d.refreshShopList, d.rpCooltime };
        long saved = d.savedTime;
        string before = JsonSerializer.Serialize(d, json);

        // quit writes the save; booting on the same folder reads it back into a new pData.
        Play.Run("quit");
        Play.Boot(Play.Dir);
        d = Global.pData;

        // The timers ran on for the second of the start, no more.
        long[] after = { d.boxSlot[2].remainTime, d.refreshShopList, d.rpCooltime };
        // Each timer may only have dropped, by at most two seconds, never grown.
        for (int i = 0; i < timers.Length; i++)
            Assert.InRange(timers[i] - after[i], 0, TimeSpan.FromSeconds(2).Ticks);
        d.boxSlot[2].remainTime = timers[0]; d.refreshShopList = timers[1]; d.rpCooltime = timers[2];
        d.savedTime = saved;
        // With the moving figures reset, every other serialized field must match the snapshot
        // exactly.
        Assert.Equal(before, JsonSerializer.Serialize(d, json));
        // A worn item is the owned one again, so an upgrade shows on the champion; the item list
        // shows the owned level.
        Assert.Same(d.Items_AD[3], d.GetMySelectedChampion(2).equip[2]);
        Assert.Equal(7, Global.Item_Data[0][3].level);
        Assert.Equal(2, Global.MySelectedChampion.index);
        Assert.Contains("Top/txt_IP: 12345", Play.Run("show"));
    }

    // A device whose saved games are off: signed in, but the slot does not open. The failures are
    // told, and the next load, once saved games are on again, still runs.
    [Fact]
    public void CloudLoadTellsThePlayerWhenTheSlotFailsToOpenOrTheCloudIsEmpty()
    {
        Play.Boot();
        Play.Run("press btn_Settings");
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.Activate();
        // Play Games is activated with a default configuration; Login signs in, but save and load
        // both fail to open the slot, so notices 31 and 36 are expected and neither 30 nor 28.
        string failed = Play.Run("call GPGS Login", "press btn_Save", "press btn_Load", "wait 0.1", "show");
        Assert.Contains("txt_notice: " + Global.Strings[31].text, failed);
        Assert.Contains("txt_notice: " + Global.Strings[36].text, failed);
        Assert.DoesNotContain(Global.Strings[30].text, failed);
        Assert.DoesNotContain(Global.Strings[28].text, failed);
        // ActiveGPGS and a new Login turn saved games back on; the next load finds the cloud
        // empty, offers no restart, keeps the local 5000 IP and hides the Loading screen.
        Play.Run("call GPGS ActiveGPGS", "call GPGS Login");

        string shown = Play.Run("press btn_Load", "wait 0.1", "show", "is Popup_LoadRestart");
        Assert.Contains("txt_notice: No data is saved in the cloud.", shown);
        Assert.Contains("Popup_LoadRestart: False", shown);
        Assert.Equal(5000, Global.pData.ip);
        Assert.False(UIManager.uiManager.Loading.activeSelf);
    }
}
