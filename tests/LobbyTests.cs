/*
 * Runs each lobby job end to end the way a player would: it presses named buttons through Play,
 * then matches the labels printed by show and the visibility printed by is. Every test boots into
 * a new save folder with 5000 IP and Ezreal as the only champion, and the worked figures below
 * start from those values. Tests that call Play.Boot(Play.Dir) restart on the same folder to see
 * what the save kept.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each lobby job, driven as the player does: the host's lobby scene, its buttons
/// (`press`), the back key and what the labels show.
/// </summary>
public class LobbyTests
{
    /// <summary>
    /// Prints every label as a "path: text" line, which the tests search with Assert.Contains.
    /// </summary>
    static string Shown()
    {
        return Play.Run("show");
    }

    // The champion list is open and LeBlanc (entry 1) slides under the selection trigger.
    static void ScrollListToLeBlanc()
    {
        // Entries sit 440 apart here: -440 lines up entry 1, and the Select test uses -880 for
        // entry 2.
        Play.Run("press btn_OpenList", "move CharacterScroll -440 120", "wait 0.1");
    }

    [Fact]
    public void PreLoadOpensTheLobbyWithMoneyChampionEquipmentStatsAndBoxes()
    {
        Play.Boot();
        string shown = Shown();

        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Contains("Top/txt_IP: 5000", shown);
        Assert.Contains("Top/txt_RP: 0", shown);
        Assert.Contains("CharacterList(Clone)/txt_name: Ezreal", shown);
        Assert.Contains("CharacterList(Clone)/txt_level: Lv.1", shown);
        Assert.Contains("RewardBox_1/OpenText: Open", shown);
        Assert.Contains("RewardBox_2/txt_State: Empty Slot", shown);
        // Equipment and stats are set at start for the champion panel of the other tabs: no item
        // worn, Ezreal's level 1 figures.
        Assert.All(UIManager.uiManager.Champ_Item, slot => Assert.True(slot.bEmpty));
        // 66 AD and 1100 HP are Ezreal's level 1 figures with no items; the equip test adds Long
        // Sword's 10 AD to reach 76.
        Assert.Equal("66", UIManager.uiManager.c_info.txt_champ_ad.text);
        Assert.Equal("1100", UIManager.uiManager.c_info.txt_champ_hp.text);
    }

    [Fact]
    public void MenuTabsSwitchToTheirPanels()
    {
        string[] tabs = { "btn_Inventory", "btn_Upgrade", "btn_Shop", "btn_Settings", "btn_Main" };
        string[] panels = { "Panel_Inventory", "Panel_Upgrade", "Panel_Shop", "Panel_Settings", "Panel_Main" };
        Play.Boot();

        for (int i = 0; i < tabs.Length; i++)
        {
            // One run presses the tab, then asks for Character_Info and every panel; a bool
            // concatenates as True or False, matching the printed form, so only the panel at the
            // tab's position may read True.
            string seen = Play.Run(new[] { "press " + tabs[i], "is Character_Info" }.Concat(panels.Select(p => "is " + p)).ToArray());
            for (int j = 0; j < panels.Length; j++)
                Assert.Contains(panels[j] + ": " + (i == j), seen);
            // The champion's items and stats show beside every panel but the battle one.
            Assert.Contains("Character_Info: " + (tabs[i] != "btn_Main"), seen);
        }
    }

    [Fact]
    public void ChampionListShowsEveryChampionAndTheInfoPopup()
    {
        Play.Boot();
        // The list shows every champion, owned or not; Ezreal, the one selected, shows
        // btn_Selected.
        string list = Play.Run("press btn_OpenList", "wait 0.1", "show", "is btn_Selected");

        foreach (string name in new[] { "Ezreal", "LeBlanc", "Lucian", "Kennen" })
            Assert.Contains("CharacterList(Clone)/txt_name: " + name, list);
        Assert.Contains("btn_Selected: True", list);

        string info = Play.Run("press btn_Info", "show", "is Popup_ChampInfo");
        Assert.Contains("Popup_ChampInfo: True", info);
        Assert.Contains("Popup_ChampInfo/txt_Name: Ezreal", info);
        Assert.Contains("Popup_ChampInfo/txt_Level: Lv.1", info);
        // The attack gauge fills in proportion to base AD over 34, checked to three decimal
        // places.
        Assert.Equal(Global.Champion_Base[0].ad / 34f, UIManager.uiManager.Popup_ChampInfo.GetComponent<Champion_Info>().attack_guage.fillAmount, 3);
    }

    [Fact]
    public void BuyingAChampionSpendsItsPriceAndOwnsIt()
    {
        Play.Boot();
        ScrollListToLeBlanc();
        // LeBlanc costs 3150, so buying leaves 5000 − 3150 = 1850 and turns Buy into Select.
        Assert.Contains("btn_Buy/Label: 3150", Shown());

        string shown = Play.Run("press btn_Buy", "show", "is btn_Select");

        Assert.Contains("Top/txt_IP: 1850", shown);
        Assert.Contains("btn_Select: True", shown);
        Assert.True(Global.pData.CheckOwnChampion(1));
    }

    [Fact]
    public void SelectingAnOwnedChampionMakesItTheLobbyChampion()
    {
        Play.Boot();
        // Lucian (index 2) is added as owned without paying, and -880 scrolls two entries down to
        // him.
        Global.pData.Champs.Add(new ChampionInfo(2));
        Play.Run("press btn_OpenList", "move CharacterScroll -880 120", "wait 0.1");

        // Select makes Lucian the lobby champion: only his entry is shown, CharacterButton hides,
        // and the stats show his 1155 HP.
        string shown = Play.Run("press btn_Select", "wait 0.5", "show", "is CharacterButton");

        Assert.Equal(2, Global.pData.selected_champ);
        Assert.Equal(2, Global.MyChampion.index);
        Assert.Contains("CharacterList(Clone)/txt_name: Lucian", shown);
        Assert.DoesNotContain("txt_name: Ezreal", shown);
        Assert.Contains("CharacterButton: False", shown);
        Assert.Equal("1155", UIManager.uiManager.c_info.txt_champ_hp.text);
    }

    [Fact]
    public void EquipmentListShowsTheItemsAndTheChosenItemsInfo()
    {
        Play.Boot();
        string list = Play.Run("press btn_Inventory", "wait 0.1", "show");
        // Long Sword costs 350 and starts at level 1 with 0 of the 4 cards its next level needs.
        Assert.Contains("Grid/0_01/txt_price: 350", list);
        Assert.Contains("Grid/0_01/img_level/txt_Level: 1", list);

        string info = Play.Run("press 0_01", "show");
        Assert.Contains("itemInfo/txt_ItemName: Long Sword", info);
        Assert.Contains("itemInfo/txt_ItemLevel: Lv.1", info);
        Assert.Contains("itemInfo/txt_ItemCards: 0/4", info);
        Assert.Contains("itemInfo/txt_ItemStats: Attack Damage +10", info);
        Assert.Contains("btn_Equip/txt_BuyPrice: 350", info);

        // The accessory tab lists only accessories: Boots of Speed comes first.
        Assert.Contains("Grid/0_01/txt_price: 300", Play.Run("press btn_Acc", "wait 0.1", "show"));
    }

    [Fact]
    public void EquippingBuysTheItemAndUnequippingRefundsIt()
    {
        Play.Boot();
        Play.Run("press btn_Inventory", "wait 0.1", "press 0_01");

        // Equipping pays the 350 (5000 to 4650) and Long Sword's +10 AD lifts 66 to 76; pressing
        // the worn slot refunds the full 350 and drops AD back.
        string worn = Play.Run("press btn_Equip", "show");
        Assert.Contains("Top/txt_IP: 4650", worn);
        Assert.Contains("Champ_Item_0/ItemSlot/txt_Level: 1", worn);
        Assert.Contains("StatInfo/txt_champ_ad: 76", worn);

        string off = Play.Run("press Champ_Item_0", "show");
        Assert.Contains("Top/txt_IP: 5000", off);
        Assert.DoesNotContain("Champ_Item_0/ItemSlot", off);
        Assert.Contains("StatInfo/txt_champ_ad: 66", off);
    }

    [Fact]
    public void UpgradingAnItemRaisesItsLevel()
    {
        Play.Boot();
        // Four cards meet the 0/4 requirement exactly, so the upgrade goes through: it costs 100
        // IP, uses the cards, and the next level asks for 6.
        Global.pData.Items_AD[0].currentCard = 4;
        Play.Run("press btn_Inventory", "wait 0.1", "press 0_01");

        string shown = Play.Run("press btn_ItemUpgrade", "show");

        Assert.Contains("itemInfo/txt_ItemLevel: Lv.2", shown);
        Assert.Contains("itemInfo/txt_ItemCards: 0/6", shown);
        Assert.Contains("Top/txt_IP: 4900", shown);
        Assert.Contains("Grid/0_01/img_level/txt_Level: 2", shown);
    }

    [Fact]
    public void ShopListsItsOffersSellsOneAndCountsDownToTheRefresh()
    {
        Play.Boot();
        Global.pData.ShopList[0] = new ShopItem { type = 0, index = 0, price = 500 };
        // 600.5 s still shows 10:00 after the 0.1 s wait (600.4 s); one second later 599.4 s reads
        // 09:59.
        Global.pData.refreshShopList = TimeSpan.FromSeconds(600.5).Ticks;

        string list = Play.Run("press btn_Shop", "wait 0.1", "show");
        Assert.Contains("Panel_Shop/0/txt_Name: Long Sword", list);
        Assert.Contains("Panel_Shop/0/txt_Price: 500", list);
        Assert.Contains("txt_refreshTimer: 10:00 until refresh", list);

        // Buying offer 0 pays 500 (5000 to 4500) and gives five Long Sword cards.
        string sold = Play.Run("press 0", "wait 1", "show");
        Assert.Contains("Top/txt_IP: 4500", sold);
        Assert.Contains("Panel_Shop/0/txt_Price: Sold Out", sold);
        Assert.Contains("txt_refreshTimer: 09:59 until refresh", sold);
        Assert.Equal(5, Global.pData.Items_AD[0].currentCard);
    }

    [Fact]
    public void CloudSaveAndLoadBringBackTheSavedGameAfterTheRestart()
    {
        Play.Boot();
        Play.Run("press btn_Settings");
        // The fresh 5000-IP game is saved before anything changes.
        Assert.Contains("txt_notice: Saved to the cloud.", Play.Run("press btn_Save", "show"));

        // The changed game is in the local save too, until the cloud load replaces it.
        Global.pData.ip = 1;
        // The cloud load is not applied at once: it opens the restart popup.
        Assert.Contains("Popup_LoadRestart: True", Play.Run("pause", "resume", "press btn_Load", "wait 0.1", "is Popup_LoadRestart"));

        // Restart reloads MainScene from the cloud copy, so IP is back to 5000 instead of 1.
        string shown = Play.Run("press btn_Restart", "wait 1", "show");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Contains("Top/txt_IP: 5000", shown);
    }

    [Fact]
    public void ExitEndsTheGameWithTheSaveAndReloadStartsAgainFromPreLoad()
    {
        Play.Boot();
        Global.pData.ip = 1234;
        // Escape opens the exit prompt and Yes quits, which the host prints as Application.Quit;
        // the 1234 IP must be saved by then.
        Assert.Contains("Application.Quit", Play.Run("key Escape 0.1", "press btn_Yes"));
        Assert.True(GameHost.Ended);

        Play.Boot(Play.Dir);
        Global before = Global.global;
        // ReloadGame starts over: a new Global replaces the old one, a single object named Global
        // remains, and the save still gives 1234 IP.
        string shown = Play.Run("call UIManager ReloadGame", "wait 1", "show");

        Assert.NotSame(before, Global.global);
        Assert.Single(EngineHost.AllObjects, go => go.name == "Global");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Contains("Top/txt_IP: 1234", shown);
    }

    [Fact]
    public void AChampionPurchaseSurvivesARestart()
    {
        Play.Boot();
        ScrollListToLeBlanc();
        Play.Run("press btn_Buy");

        // Restarting on the same folder after buying LeBlanc shows that the purchase and the 1850
        // IP were saved.
        Play.Boot(Play.Dir);

        Assert.True(Global.pData.CheckOwnChampion(1));
        Assert.Contains("Top/txt_IP: 1850", Shown());
    }
}
