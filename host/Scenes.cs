// Part of the start (stands in for the Unity player): the three scenes the game loads by name, as
// their scene files hold them: the objects, their scripts, the inspector references and the On Click
// lists of the buttons. Each scene is built switched off and switched on at the end, so every
// script wakes with its references set, as when Unity loads a scene file.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each scene builder runs only through Scene, which starts a fresh roots list, lets the builder
/// add to it through Root, fills every root and finally switches the roots on in creation order.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Holds the roots of the scene being built. It is null until the first scene load, and a new
    /// list replaces it at each load.
    /// </summary>
    static List<GameObject> roots;

    public static void Register()
    {
        // The builders are handed over as lambdas, so nothing is built until EngineHost loads a
        // scene by name, and every load builds new objects.
        EngineHost.RegisterScene("PreLoad", () => Scene(PreLoad));
        EngineHost.RegisterScene("MainScene", () => Scene(MainScene));
        EngineHost.RegisterScene("GameScene", () => Scene(GameScene));
    }

    static void Scene(System.Action build)
    {
        // Filling runs after the builder has set every reference and while all roots are still
        // off. That way real references are never overwritten, and the placeholders exist before
        // any script runs.
        roots = new List<GameObject>();
        build();
        foreach (GameObject r in roots)
            Fill.Apply(r);
        foreach (GameObject r in roots)
            r.SetActive(true);
    }

    static GameObject Root(string name)
    {
        // Every root starts switched off whatever its later state. Scene switches it on after
        // filling.
        GameObject go = Host.Obj(name, null, false);
        roots.Add(go);
        return go;
    }

    static GameObject Obj(Transform parent, string name, bool active = true)
    {
        // These wrappers only shorten the builders. Objects are active unless active is false.
        return Host.Obj(name, parent, active);
    }

    static UILabel Label(Transform parent, string name)
    {
        return Host.Label(parent, name);
    }

    static UISprite Sprite(Transform parent, string name, bool active = true)
    {
        return Host.Child<UISprite>(parent, name, active);
    }

    // A popup: switched off until Global.OpenUI, fading in as the game's panels do.
    static GameObject Popup(Transform parent, string name)
    {
        // A popup carries its own UIPanel, TweenAlpha and PanelTween and starts inactive.
        GameObject go = Obj(parent, name, false);
        Host.Add<UIPanel>(go);
        Host.Add<TweenAlpha>(go);
        Host.Add<PanelTween>(go);
        return go;
    }

    // Buttons and what their On Click calls: nothing, a method, the method with the button itself,
    // or the method with another object.
    static GameObject Button(Transform parent, string name, MonoBehaviour target = null, string method = null, bool active = true)
    {
        // Without a target no OnClickCall is added, so pressing the button reaches only its
        // sprite, scale and sound components.
        GameObject go = Host.Button(parent, name, active);
        if (target != null)
            Wire(go, target, method, null);
        return go;
    }

    static GameObject ButtonSelf(Transform parent, string name, MonoBehaviour target, string method, bool active = true)
    {
        // The button passes itself, so one method can serve several buttons and tell them apart:
        // all five lobby tabs call MainMenu with the tab that was pressed.
        GameObject go = Host.Button(parent, name, active);
        Wire(go, target, method, go);
        return go;
    }

    static GameObject ButtonArg(Transform parent, string name, MonoBehaviour target, string method, GameObject arg)
    {
        // The argument is another object, usually the popup that PopupClose should close. These
        // buttons are always active.
        GameObject go = Host.Button(parent, name);
        Wire(go, target, method, arg);
        return go;
    }

    static void Wire(GameObject go, MonoBehaviour target, string method, GameObject arg)
    {
        Host.Wire(go, target, method, arg);
    }

    static UILabel Caption(GameObject button)
    {
        // A caption is a label child named "Label" on the button.
        return Host.Label(button.transform, "Label");
    }

    static T[] Array<T>(int n)
    {
        // The array holds n empty slots. Nothing here creates the elements.
        return new T[n];
    }

    // The world camera and the UI camera under UI Root (UICamera.mainCamera, where HP bars and
    // notices go).
    static Transform[] Cameras(GameObject uiRoot)
    {
        // The world camera is its own root at z -10. The UI camera, which carries UICamera, is a
        // child of the UI root. The world transform is returned first, then the UI one, the order
        // MainScene stores them in.
        GameObject main = Root("Main Camera");
        main.transform.position = new Vector3(0, 0, -10);
        Host.Add<Camera>(main);
        GameObject ui = Obj(uiRoot.transform, "Camera");
        Host.Add<Camera>(ui);
        Host.Add<UICamera>(ui);
        return new Transform[] { main.transform, ui.transform };
    }

    //================================================
    // PreLoad : the persistent Global object
    //================================================
    static void PreLoad()
    {
        GameObject g = Root("Global");
        Host.Add<AudioSource>(g);
        Host.Add<Ads>(g);
        Host.Add<GPGS>(g);
        // Global is added last, after the audio, Ads and GPGS components on the same object.
        Host.Add<Global>(g);
    }

    //================================================
    // MainScene : the lobby around UIManager
    //================================================
    static void MainScene()
    {
        // Roots are created as UI Root, then Main Camera inside Cameras, then EZ_PhotonNetwork.
        // Scene switches them on in that order.
        GameObject root = Root("UI Root");
        Transform r = root.transform;
        Transform[] cams = Cameras(root);
        UIManager ui = Host.Add<UIManager>(root);
        Host.Add<AudioSource>(root);
        ui.cam = cams[0];
        ui.UI_Camera = cams[1];
        Host.Add<EZ_PhotonNetwork>(Root("EZ_PhotonNetwork"));

        // 상단 : goods and the menu tabs
        Transform top = Obj(r, "Top").transform;
        ui.txt_IP = Label(top, "txt_IP");
        ui.txt_RP = Label(top, "txt_RP");
        Transform tabs = Obj(r, "Tabs").transform;
        string[] tabNames = { "btn_Main", "btn_Inventory", "btn_Upgrade", "btn_Shop", "btn_Settings" };
        // Five slots, one for each name in tabNames.
        ui.Tabs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            ui.Tabs[i] = ButtonSelf(tabs, tabNames[i], ui, "MainMenu");
            // The label goes on the tab object itself, not on a child, which is why the titles
            // below are read from the tabs.
            Host.Add<UILabel>(ui.Tabs[i]);
        }
        // The first three tabs are titled from Strings 1 to 3; shop and settings show icons.
        ui.MainMenu_Title = new UILabel[] { ui.Tabs[0].GetComponent<UILabel>(), ui.Tabs[1].GetComponent<UILabel>(), ui.Tabs[2].GetComponent<UILabel>() };
        // The selection marker starts under the first tab.
        ui.MenuSelected = Obj(ui.Tabs[0].transform, "MenuSelected").transform;
        ui.Equip_Alarm = Obj(ui.Tabs[1].transform, "Equip_Alarm", false);
        ui.Skill_Alarm = Obj(ui.Tabs[2].transform, "Skill_Alarm", false);
        ui.item_notice = Obj(r, "item_notice", false);
        ui.txt_ItemEquipGuide = Label(ui.item_notice.transform, "txt_ItemEquipGuide");
        // The exit popup opens with the back key (Global.Update).
        ui.Exit_Popup = Popup(r, "Exit_Popup");
        ui.txt_Exit = Label(ui.Exit_Popup.transform, "txt_Exit");
        ui.txt_Exit_Yes = Caption(Button(ui.Exit_Popup.transform, "btn_Yes", ui, "ExitGame"));
        // "No" hands the popup to PopupClose, while "Yes" calls ExitGame with no argument.
        ui.txt_Exit_No = Caption(ButtonArg(ui.Exit_Popup.transform, "btn_No", ui, "PopupClose", ui.Exit_Popup));

        // The slots are filled in tab order: 0 main, 1 inventory, 2 upgrade, 3 shop, 4 settings.
        // The upgrade panel gets no script.
        ui.MainUI = new GameObject[5];
        MainPanel(ui, r);
        ui.MainUI[1] = Obj(r, "Panel_Inventory", false);
        Inventory(Host.Add<EquipmentUI>(ui.MainUI[1]), ui.MainUI[1].transform);
        ui.MainUI[2] = Obj(r, "Panel_Upgrade", false);
        ui.MainUI[3] = Obj(r, "Panel_Shop", false);
        Shop(Host.Add<Shop>(ui.MainUI[3]), ui.MainUI[3].transform, ui);
        ui.MainUI[4] = Obj(r, "Panel_Settings", false);
        SettingsPanel(Host.Add<Settings>(ui.MainUI[4]), ui.MainUI[4].transform);

        Champions(ui, r);
        Popups(ui, r);
    }

    // 메인 : reward boxes, game modes
    static void MainPanel(UIManager ui, Transform r)
    {
        // The main panel is the only one of the five left active.
        GameObject panel = ui.MainUI[0] = Obj(r, "Panel_Main");
        Transform p = panel.transform;
        ui.RewardObjects = Obj(p, "RewardObjects");
        ui.RewardBox = new RewardBox[4];
        // Four boxes are named RewardBox_1 to RewardBox_4 with index 0 to 3. Each is wired to its
        // own RewardBox's OpenBox, not to UIManager.
        for (int i = 0; i < ui.RewardBox.Length; i++)
        {
            GameObject box = Host.Button(ui.RewardObjects.transform, "RewardBox_" + (i + 1));
            RewardBox b = ui.RewardBox[i] = Host.Add<RewardBox>(box);
            b.index = i;
            Wire(box, b, "OpenBox", null);
        }
        Button(ui.RewardObjects.transform, "btn_ADBox", ui, "GetADBox");
        Button(ui.RewardObjects.transform, "btn_OfferWall", ui, "ShowOfferWall");
        // The caption of the free-RP button is kept in txt_GetFreeRP_3.
        ui.txt_GetFreeRP_3 = Caption(Button(ui.RewardObjects.transform, "btn_FreeRP_3", ui, "GetFreeRP_AD"));
        Button(ui.RewardObjects.transform, "btn_Recommend", ui, "OpenFreeRP_2");

        // UIManager keeps this button's UIButton component, not its object.
        ui.btn_OpenSelectMode = Button(p, "btn_OpenSelectMode", ui, "OpenSelectGameMode").GetComponent<UIButton>();
        ui.SelectObjects = Obj(p, "SelectObjects", false);
        // Both mode buttons pass themselves, so GameModeSelect receives the btn_AI or btn_PVP
        // object.
        ButtonSelf(ui.SelectObjects.transform, "btn_AI", ui, "GameModeSelect");
        ButtonSelf(ui.SelectObjects.transform, "btn_PVP", ui, "GameModeSelect");
        Button(ui.SelectObjects.transform, "btn_CloseSelectMode", ui, "CloseSelectGameMode");
        GameObject farming = Button(ui.SelectObjects.transform, "btn_Farming", ui, "OnSwitchFarmingMode");
        ui.txt_FarmingMode_check = Caption(farming);
        // The farming check mark is a child of the farming button and starts hidden.
        ui.farming_Check = Obj(farming.transform, "farming_Check", false);

        GameObject pvp = ui.PVP_SelectMode = Obj(p, "PVP_SelectMode", false);
        // Ranked and friend play both call Select_PVP, told apart by the button objects "PVP" and
        // "Friend".
        ui.txt_PVP_RankGame = Caption(ButtonSelf(pvp.transform, "PVP", ui, "Select_PVP"));
        ui.txt_PVP_Friend = Caption(ButtonSelf(pvp.transform, "Friend", ui, "Select_PVP"));
        Button(pvp.transform, "btn_ClosePVP", ui, "Close_PVP_SelectMode");
        ui.img_pvp_Tier = Sprite(pvp.transform, "img_pvp_Tier");
        ui.txt_key_title = Label(pvp.transform, "txt_key_title");
        ui.txt_key = Label(pvp.transform, "txt_key");
        ui.txt_key_timer = Label(pvp.transform, "txt_key_timer");
    }

    // 챔피언 : the list (CharacterPanel), its buttons, the stats and equipped items
    static void Champions(UIManager ui, Transform r)
    {
        ui.ChracterUI = Obj(r, "ChracterUI");
        Button(ui.ChracterUI.transform, "btn_OpenList", ui, "OpenCharacterList");

        ui.CharacterPanel = Obj(r, "CharacterPanel");
        GameObject scroll = Obj(ui.CharacterPanel.transform, "CharacterScroll");
        Host.Add<UIPanel>(scroll);
        ui.CharacterScroll = Host.Add<UIScrollView>(scroll);
        // The scroll view is built disabled.
        ui.CharacterScroll.enabled = false;
        // The list entry under this trigger is the chosen champion; entries are 440 apart and
        // the selected one sits at (0, 80) of the panel (UIManager.ResetListScroll).
        GameObject select = Obj(ui.CharacterPanel.transform, "SelectCollider");
        // This places the trigger at (0, 80, 0) in the panel's local space.
        Host.At(select, 0, 80);
        ui.SelectScroll = Host.Add<ScrollingSelect>(select);
        Host.Add<CircleCollider2D>(select).radius = 50f;
        ui.ListArrow_R = Obj(ui.CharacterPanel.transform, "ListArrow_R", false);
        ui.ListArrow_L = Obj(ui.CharacterPanel.transform, "ListArrow_L", false);
        // The close button sits on the UI root, not on the panel, and starts hidden.
        ui.btn_ListClose = Button(r, "btn_ListClose", ui, "Back", false);

        ui.CharacterButton = Obj(r, "CharacterButton", false);
        // Slot 0 selects, slot 1 is a plain marker with no button, and slot 2 buys. All three
        // start hidden.
        ui.CharacterListButton = new GameObject[]
        {
            Button(ui.CharacterButton.transform, "btn_Select", ui, "SelectChampion", false),
            Obj(ui.CharacterButton.transform, "btn_Selected", false),
            Button(ui.CharacterButton.transform, "btn_Buy", ui, "ChampionBuy", false)
        };
        // The price is the caption of the buy button, but it is stored on ScrollingSelect.
        ui.SelectScroll.txt_CharacterPrice = Caption(ui.CharacterListButton[2]);

        ui.Character_Info = Obj(r, "Character_Info", false);
        ui.c_info = StatInfo(ui.Character_Info.transform);
        // Six slots, index 0 to 5. Each shows its Empty sprite, while its ItemSlot (item image and
        // level) starts hidden.
        ui.Champ_Item = new Champ_EquipSlot[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject slot = Host.Button(ui.Character_Info.transform, "Champ_Item_" + i);
            Champ_EquipSlot s = ui.Champ_Item[i] = Host.Add<Champ_EquipSlot>(slot);
            s.index = i;
            s.Empty = Sprite(slot.transform, "Empty").gameObject;
            s.ItemSlot = Obj(slot.transform, "ItemSlot", false);
            s.img_Item = Sprite(s.ItemSlot.transform, "img_Item");
            s.txt_Level = Label(s.ItemSlot.transform, "txt_Level");
        }
    }

    static ChampionStatInfo StatInfo(Transform parent)
    {
        return Host.Child<ChampionStatInfo>(parent, "StatInfo");
    }

    // A champion's card: portrait, level, skills and items (BattlePanel_Status).
    static BattlePanel_Status Status(Transform parent, string name, bool isMine)
    {
        BattlePanel_Status s = Host.Child<BattlePanel_Status>(parent, name);
        s.isMine = isMine;
        // Every card has its own stat block. The four skill arrays and two item arrays start as
        // empty slots.
        s.info = StatInfo(s.transform);
        s.img_skills = Array<UISprite>(4);
        s.skills_level = Array<UILabel>(4);
        s.img_items = Array<UISprite>(6);
        s.items_level = Array<UILabel>(6);
        return s;
    }

    static void Inventory(EquipmentUI e, Transform p)
    {
        Transform tabs = Obj(p, "Tabs").transform;
        string[] names = { "btn_All", "btn_AD", "btn_AP", "btn_Armor", "btn_Acc" };
        e.Tabs = new GameObject[5];
        for (int i = 0; i < 5; i++)
            e.Tabs[i] = ButtonSelf(tabs, names[i], e, "SelectTab");
        // The tab highlight starts under btn_All.
        e.img_TabSelected = Obj(e.Tabs[0].transform, "img_TabSelected").transform;
        GameObject list = Obj(p, "ItemList");
        e.ItemList_Panel = Host.Add<UIPanel>(list);
        e.itemList_Grid = Host.Child<UIGrid>(list.transform, "Grid");

        e.emptyInfo = Obj(p, "emptyInfo");
        e.txt_EmptyInfo = Label(e.emptyInfo.transform, "txt_EmptyInfo");
        e.itemInfo = Obj(p, "itemInfo", false);
        Transform info = e.itemInfo.transform;
        // The info block's UIPanel is stored as itemInfo_Scroll.
        e.itemInfo_Scroll = Host.Add<UIPanel>(e.itemInfo);
        e.txt_ItemName = Label(info, "txt_ItemName");
        e.txt_ItemLevel = Label(info, "txt_ItemLevel");
        e.txt_ItemCards = Label(info, "txt_ItemCards");
        e.txt_ItemStats = Label(info, "txt_ItemStats");
        e.txt_SpecialStat = Label(info, "txt_SpecialStat");
        // The equip button's caption is stored as txt_Buy, and its price label is a separate
        // child.
        GameObject equip = Button(info, "btn_Equip", e, "EquipItem");
        e.btn_Equip = equip.GetComponent<UIButton>();
        e.txt_Buy = Caption(equip);
        e.txt_BuyPrice = Label(equip.transform, "txt_BuyPrice");
        // Named apart from the btn_Upgrade tab, which MainMenu tells by name.
        GameObject upgrade = Button(info, "btn_ItemUpgrade", e, "Upgrade");
        e.btn_Upgrade = upgrade.GetComponent<UIButton>();
        e.txt_Upgrade = Caption(upgrade);
        e.txt_UpgradePrice = Label(upgrade.transform, "txt_UpgradePrice");
        e.upgrade_alarm = Obj(upgrade.transform, "upgrade_alarm", false);
    }

    static void Shop(Shop s, Transform p, UIManager ui)
    {
        s.txt_BoxShopTitle = Label(p, "txt_BoxShopTitle");
        s.txt_ItemShopTitle = Label(p, "txt_ItemShopTitle");
        s.txt_refreshTimer = Label(p, "txt_refreshTimer");
        s.txt_BoxName = new UILabel[4];
        for (int i = 0; i < 4; i++)
            s.txt_BoxName[i] = Caption(ButtonSelf(p, "HextechBox_" + (i + 1), s, "OpenBox"));
        s.img_ItemList = new UISprite[4];
        s.txt_ItemListName = new UILabel[4];
        s.btn_ItemList = new UIButton[4];
        s.txt_ItemListPrice = new UILabel[4];
        for (int i = 0; i < 4; i++)
        {
            // Item buttons are named "0" to "3", their own index, and pass themselves to BuyItem.
            GameObject b = ButtonSelf(p, i.ToString(), s, "BuyItem");
            s.btn_ItemList[i] = b.GetComponent<UIButton>();
            s.img_ItemList[i] = Sprite(b.transform, "img_Item");
            s.txt_ItemListName[i] = Label(b.transform, "txt_Name");
            s.txt_ItemListPrice[i] = Label(b.transform, "txt_Price");
        }
        // The free-RP button targets UIManager, like the lobby's, while the free-IP button targets
        // Shop.
        s.txt_GetFreeRP = Caption(Button(p, "btn_FreeRP", ui, "GetFreeRP_AD"));
        s.txt_GetFreeBE = Caption(Button(p, "btn_FreeIP", s, "GetIP_AD"));
    }

    static void SettingsPanel(Settings s, Transform p)
    {
        // Captions take Strings 82 and on, in this order.
        string[] buttons = { "BGM", "Notify", "Language", "Rating", "Ranking", "Achivement", "Save", "Load", "Facebook", "Share" };
        // methods lines up with buttons index by index. Only Share differs from its button's name,
        // calling ShareGame.
        string[] methods = { "SoundOnOff", "NotifyOnOff", "Language", "Rating", "Ranking", "Achivement", "Save", "Load", "Facebook", "ShareGame" };
        s.txt_Settings = new UILabel[buttons.Length];
        GameObject[] b = new GameObject[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            b[i] = Button(p, "btn_" + buttons[i], s, methods[i]);
            s.txt_Settings[i] = Caption(b[i]);
        }
        // The BGM and Notify toggles are the sprites of buttons 0 and 1. The rating and share
        // markers hang under buttons 3 and 9.
        s.BGM = b[0].GetComponent<UISprite>();
        s.Notify = b[1].GetComponent<UISprite>();
        s.ratingEvent = Obj(b[3].transform, "ratingEvent", false);
        s.shareEvent = Obj(b[9].transform, "shareEvent", false);
        s.LanguagePanel = Popup(p, "LanguagePanel");
        // The language buttons pass themselves, so SelectLanguage receives the object named "ko"
        // or "en".
        ButtonSelf(s.LanguagePanel.transform, "ko", s, "SelectLanguage");
        ButtonSelf(s.LanguagePanel.transform, "en", s, "SelectLanguage");
    }

    static void Popups(UIManager ui, Transform r)
    {
        // 상자
        GameObject box = ui.GetItem_Panel = Popup(r, "GetItem_Panel");
        // The open and reduce-time buttons start hidden, while the close button is shown.
        GetItemPanel g = Host.Add<GetItemPanel>(box);
        g.txt_BoxName = Label(box.transform, "txt_BoxName");
        g.img_Box = Sprite(box.transform, "img_Box");
        g.txt_Info = Label(box.transform, "txt_Info");
        g.btn_Open = Button(box.transform, "btn_Open", g, "OpenBox", false);
        g.txt_Open = Caption(g.btn_Open);
        g.btn_ReduceTime = Button(box.transform, "btn_ReduceTime", g, "ReduceTime", false);
        g.txt_ReduceTime = Caption(g.btn_ReduceTime);
        Button(box.transform, "btn_Close", g, "Close");

        // 챔피언 정보
        GameObject info = ui.Popup_ChampInfo = Popup(r, "Popup_ChampInfo");
        Champion_Info ci = Host.Add<Champion_Info>(info);
        // The four illustration slots start empty.
        ci.illust_sprite = new Sprite[4];
        Button(info.transform, "btn_Close", ci, "CloseInfo");

        // AI 대전
        GameObject ai = ui.Popup_AIBattle = Popup(r, "Popup_AIBattle");
        // Both card arrays keep the opponent first and the player second.
        ui.AI_Battle_Status = new BattlePanel_Status[] { Status(ai.transform, "AI", false), Status(ai.transform, "Me", true) };
        ButtonSelf(ai.transform, "btn_AI", ui, "GameModeSelect");
        ButtonArg(ai.transform, "btn_Close", ui, "PopupClose", ai);

        // PVP
        GameObject pvp = ui.PVPPopup = Popup(r, "PVPPopup");
        PVP_Popup pp = Host.Add<PVP_Popup>(pvp);
        ui.pvp_stat = Status(pvp.transform, "pvp_stat", true);
        pp.txt_MMR = Label(pvp.transform, "txt_MMR");
        pp.txt_Tier = Label(pvp.transform, "txt_Tier");
        pp.txt_Winrate = Label(pvp.transform, "txt_Winrate");
        pp.txt_SearchingTimer = Label(pvp.transform, "txt_SearchingTimer");
        // The searching timer and the cancel button start hidden, and only the search button is
        // shown.
        pp.txt_SearchingTimer.gameObject.SetActive(false);
        pp.btn_Search = Button(pvp.transform, "btn_Search", pp, "SearchingPVP");
        pp.txt_Search = Caption(pp.btn_Search);
        pp.btn_Cancel = Button(pvp.transform, "btn_Cancel", pp, "CancelPVP", false);
        pp.txt_Cancel = Caption(pp.btn_Cancel);
        ButtonArg(pvp.transform, "btn_Close", ui, "PopupClose", pvp);
        // The matching popup is its own root child, but its accept and decline buttons call
        // PVP_Popup, and its loading bar belongs to PVP_Popup.
        GameObject match = ui.MatchingPanel = Popup(r, "MatchingPanel");
        ui.txt_PVP_MatchFound = Label(match.transform, "txt_PVP_MatchFound");
        pp.LoadingBar = Sprite(match.transform, "LoadingBar");
        GameObject accept = Button(match.transform, "btn_Accept", pp, "AcceptMatching");
        pp.btn_Accept = accept.GetComponent<UIButton>();
        ui.txt_PVP_Accept = Caption(accept);
        GameObject decline = Button(match.transform, "btn_Decline", pp, "BreakMatching");
        pp.btn_Decline = decline.GetComponent<UIButton>();
        ui.txt_PVP_Decline = Caption(decline);
        // The searching marker is a plain object, not a popup, and starts hidden.
        ui.serachingPVP = Obj(r, "serachingPVP", false);

        GameObject notice = ui.PVP_NoticePopup = Popup(r, "PVP_NoticePopup");
        ui.txt_PVP_Notice = Label(notice.transform, "txt_PVP_Notice");
        ui.txt_PVP_Notice_Yes = Caption(ButtonArg(notice.transform, "btn_Yes", ui, "PopupClose", notice));

        GameObject room = ui.PVP_Friend_Room = Popup(r, "PVP_Friend_Room");
        PVP_Friend f = Host.Add<PVP_Friend>(room);
        f.friend_buttons = Obj(room.transform, "friend_buttons");
        f.txt_Create = Caption(Button(f.friend_buttons.transform, "btn_Create", f, "CreateRoom"));
        // Join has no target, so pressing it calls nothing.
        f.txt_Join = Caption(Button(f.friend_buttons.transform, "btn_Join"));
        f.txt_State = Label(room.transform, "txt_State");
        Button(room.transform, "btn_Close", f, "CloseRoom");

        // 추천 게임
        GameObject rec = ui.Popup_Recommend = Popup(r, "Popup_Recommend");
        UIGrid grid = Host.Child<UIGrid>(rec.transform, "Grid");
        // There are four entries with index 0 to 3 and an rp of 3 each. Both of an entry's buttons
        // call GetDownload and start hidden.
        for (int i = 0; i < 4; i++)
        {
            RecommendGame g2 = Host.Child<RecommendGame>(grid.transform, "RecommendGame_" + i);
            g2.index = i;
            g2.rp = 3;
            g2.grid = grid;
            g2.getRP = Button(g2.transform, "getRP", g2, "GetDownload", false);
            g2.goGame = Button(g2.transform, "goGame", g2, "GetDownload", false);
        }
        ButtonArg(rec.transform, "btn_Close", ui, "PopupClose", rec);

        // 티어 상승, 재시작, 파밍 모드
        GameObject tier = ui.TierUp_Panel = Popup(r, "TierUp_Panel");
        ui.img_Tier = Sprite(tier.transform, "img_Tier");
        ui.txt_TierUp = Label(tier.transform, "txt_TierUp");
        ui.txt_Cong = Label(tier.transform, "txt_Cong");
        // The tier-up and farming popups close themselves through PopupClose, while the restart
        // popup's button calls ReloadGame.
        ui.txt_TierUp_Button = Caption(ButtonArg(tier.transform, "btn_OK", ui, "PopupClose", tier));
        GameObject restart = ui.Popup_LoadRestart = Popup(r, "Popup_LoadRestart");
        ui.txt_restart_descript = Label(restart.transform, "txt_restart_descript");
        ui.txt_restart_button = Caption(Button(restart.transform, "btn_Restart", ui, "ReloadGame"));
        GameObject farm = ui.Popup_Farming = Popup(r, "Popup_Farming");
        ui.txt_FarmingMode_Descript = Label(farm.transform, "txt_FarmingMode_Descript");
        ui.txt_FarmingMode_Button = Caption(ButtonArg(farm.transform, "btn_OK", ui, "PopupClose", farm));

        // The loading cover starts hidden.
        ui.Loading = Obj(r, "Loading", false);
    }

    //================================================
    // GameScene : the battle around GameEngine
    //================================================
    static void GameScene()
    {
        // Roots are created as GameEngine, EZ_PhotonNetwork, UI Root, Main Camera, and then the
        // two aim arrows, which is also the order they are switched on.
        GameObject ge = Root("GameEngine");
        GameEngine e = Host.Add<GameEngine>(ge);
        Host.Add<AudioSource>(ge);
        Host.Add<EZ_PhotonNetwork>(Root("EZ_PhotonNetwork"));
        GameObject root = Root("UI Root");
        Transform r = root.transform;
        // The camera transforms are not kept here.
        Cameras(root);

        // 조준 화살표 (world objects)
        e.Player_Aim = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            // The aim arrows are world roots with a sprite each, not part of the UI.
            GameObject aim = Root("Aim_Arrow_" + (i + 1));
            Host.Add<SpriteRenderer>(aim);
            e.Player_Aim[i] = aim.transform;
        }

        // 플레이어 UI : skill buttons with their cooldown labels, joystick, pause
        string[] skills = { "Q", "W", "E", "R" };
        e.Player_UI = new GameObject[2];
        e.Joysticks = new UIJoystick[2];
        e.Player_1_Skills = new UIButton[4];
        e.Player_2_Skills = new UIButton[4];
        e.Player_1_SkillCooltime = new UILabel[4];
        e.Player_2_SkillCooltime = new UILabel[4];
        for (int n = 0; n < 2; n++)
        {
            GameObject pui = e.Player_UI[n] = Obj(r, "Player_UI_" + (n + 1), false);
            // These alias GameEngine's own arrays, so filling buttons and cool fills the engine's
            // fields.
            UIButton[] buttons = n == 0 ? e.Player_1_Skills : e.Player_2_Skills;
            UILabel[] cool = n == 0 ? e.Player_1_SkillCooltime : e.Player_2_SkillCooltime;
            for (int i = 0; i < 4; i++)
            {
                // Names run "Player_Q_Skill" for player one and "Player2_Q_Skill" for player two.
                // Only player one's buttons get SkillButton_Press.
                GameObject b = Host.Button(pui.transform, (n == 0 ? "Player_" : "Player2_") + skills[i] + "_Skill");
                if (n == 0)
                    Host.Add<SkillButton_Press>(b);
                buttons[i] = b.GetComponent<UIButton>();
                cool[i] = Label(b.transform, "Cooltime");
                // Each cooldown label starts hidden.
                cool[i].gameObject.SetActive(false);
            }
            GameObject stick = Obj(pui.transform, "Joystick_" + (n + 1));
            Host.Add<UISprite>(stick);
            e.Joysticks[n] = Host.Add<UIJoystick>(stick);
        }
        // The pause button exists only in player one's UI.
        Button(e.Player_UI[0].transform, "btn_Pause", e, "Pause");

        Transform hud = Obj(r, "HUD").transform;
        e.txt_Timer = Label(hud, "txt_Timer");
        e.txt_fps = Label(hud, "txt_fps");
        e.img_portrait = Sprite(hud, "img_portrait");

        // 결과 : win, lose, rewards
        Transform win = (e.Win_Panel = Obj(r, "Win_Panel", false)).transform;
        e.btn_Next = Button(win, "btn_Next", e, "NextLevel");
        e.txt_next = Caption(e.btn_Next);
        // The win and lose panels each have their own exit button, both calling TempExit.
        e.btn_Exit_Win = Button(win, "btn_Exit_Win", e, "TempExit");
        e.txt_recall_1 = Caption(e.btn_Exit_Win);
        Transform lose = (e.Lose_Panel = Obj(r, "Lose_Panel", false)).transform;
        e.btn_Continue = Button(lose, "btn_Continue", e, "ContinueGame");
        e.txt_continue = Caption(e.btn_Continue);
        e.btn_Exit_Lose = Button(lose, "btn_Exit_Lose", e, "TempExit");
        e.txt_recall_2 = Caption(e.btn_Exit_Lose);

        Transform reward = (e.Reward_Panel = Obj(r, "Reward_Panel", false)).transform;
        e.txt_rewards = Label(reward, "txt_rewards");
        e.txt_tips = Label(reward, "txt_tips");
        e.reward_grid = Host.Child<UIGrid>(reward, "reward_grid");
        e.txt_ip = Label(e.reward_grid.transform, "txt_ip");
        e.box_Reward = Obj(e.reward_grid.transform, "box_Reward", false);
        e.img_Box = Sprite(e.box_Reward.transform, "img_Box");
        e.txt_boxName = Label(e.box_Reward.transform, "txt_boxName");
        // The button is named btn_BoxUpgrade but stored in the engine's btn_Upgrade field.
        e.btn_Upgrade = Button(e.reward_grid.transform, "btn_BoxUpgrade", e, "BoxUpgrade");
        e.booking_Ad = Obj(e.box_Reward.transform, "booking_Ad", false);
        e.box_NotReward = Obj(e.reward_grid.transform, "box_NotReward", false);
        e.txt_fullBox = Label(e.box_NotReward.transform, "txt_fullBox");
        e.txt_ChampName = Label(reward, "txt_ChampName");
        e.txt_ChampLevel = Label(reward, "txt_ChampLevel");
        e.txt_ChampEXP = Label(reward, "txt_ChampEXP");
        e.img_EXPGuage = Sprite(reward, "img_EXPGuage");
        e.LevelUpEffect = Obj(reward, "LevelUpEffect", false);
        e.notice_grid = Host.Child<UIGrid>(reward, "notice_grid");
        // Three hidden notices, each with its own label, sit in the notice grid.
        e.notice = new GameObject[3];
        e.txt_notice = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            e.notice[i] = Obj(e.notice_grid.transform, "notice_" + i, false);
            e.txt_notice[i] = Label(e.notice[i].transform, "txt_notice");
        }
        e.txt_noSlot = Label(e.notice_grid.transform, "txt_noSlot");
        // The no-slot label starts hidden.
        e.txt_noSlot.gameObject.SetActive(false);

        // 일시정지, 나가기
        e.Popup_Pause = Popup(r, "Popup_Pause");
        Button(e.Popup_Pause.transform, "btn_Resume", e, "ClosePause");
        Button(e.Popup_Pause.transform, "btn_Exit", e, "OpenExitPopup");
        // The battle has its own exit popup on GameEngine. "No" hands that popup to the engine's
        // PopupClose.
        e.Exit_Popup = Popup(r, "Exit_Popup");
        e.txt_Exit = Label(e.Exit_Popup.transform, "txt_Exit");
        e.txt_Exit_Yes = Caption(Button(e.Exit_Popup.transform, "btn_Yes", e, "Exit_Talzu"));
        e.txt_Exit_No = Caption(ButtonArg(e.Exit_Popup.transform, "btn_No", e, "PopupClose", e.Exit_Popup));

        // 다음 판 AI, PVP 로딩
        e.AI_BattlePanel = Popup(r, "AI_BattlePanel");
        e.AI_Battle_Status = new BattlePanel_Status[] { Status(e.AI_BattlePanel.transform, "AI", false), Status(e.AI_BattlePanel.transform, "Me", true) };
        // Start calls NextLevel, the same method as the win panel's Next.
        Button(e.AI_BattlePanel.transform, "btn_Start", e, "NextLevel");
        e.pvp_loadPanel = Obj(r, "pvp_loadPanel", false);
        Host.Add<UIPanel>(e.pvp_loadPanel);
        // This panel is built from parts rather than through Popup: it has no PanelTween, and its
        // fade is switched off.
        Host.Add<TweenAlpha>(e.pvp_loadPanel).enabled = false;
        e.load_info = new PVP_LoadingInfo[2];
        for (int i = 0; i < 2; i++)
        {
            // Two loading cards, load_info_0 and load_info_1, each with six empty item and level
            // slots.
            PVP_LoadingInfo li = e.load_info[i] = Host.Child<PVP_LoadingInfo>(e.pvp_loadPanel.transform, "load_info_" + i);
            li.img_items = Array<UISprite>(6);
            li.txt_itemLevel = Array<UILabel>(6);
        }
    }
}
