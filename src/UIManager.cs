/*
 * Drives the main menu scene. Start fills labels from the shared string table, builds or refreshes
 * the champion carousel, restores equipment slots and alarms, and shows a tier-up panel when a
 * rating has crossed into a higher tier. Tab buttons route through MainMenu, which calls MenuReset
 * to grey every tab and close every panel before it highlights the pressed tab. The
 * bOpenCharacterList flag is shared state: OpenCharacterList sets it, ResetCamera clears it, and
 * Update moves both cameras toward the list view or back to the saved origin depending on it.
 * Game-mode, PVP, purchase, ad and farming handlers change Global.pData and then refresh the
 * labels and alarms that show it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;


public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the running instance, assigned in Start; CheckItemGuide reads its fields
    /// through this handle.
    /// </summary>
    public static UIManager uiManager;

    public Transform cam;
    public Transform UI_Camera;

    public UILabel[] MainMenu_Title;

    /// <summary>
    /// Camera position captured in Start; SelectCameraWork returns the camera here once the
    /// character list closes.
    /// </summary>
    Vector3 camOriginPos;

    public Transform MenuSelected;
    public ScrollingSelect SelectScroll;
    public UIScrollView CharacterScroll;
    public GameObject ListArrow_R;
    public GameObject ListArrow_L;

    public GameObject[] MainUI;
    public GameObject ChracterUI;
    public GameObject CharacterButton;
    public GameObject[] CharacterListButton;
    public GameObject CharacterPanel;
    /// <summary>
    /// Carousel entries; entry i shows champion i and is placed 440 units along x, the same spacing
    /// ResetListScroll uses.
    /// </summary>
    public List<SelectScroll_Object> CharacterList = new List<SelectScroll_Object>();
    public List<SelectScroll_Object> CharacterSkins_List = new List<SelectScroll_Object>();
    public GameObject btn_ListClose;

    public GameObject GetItem_Panel;
    public GameObject Exit_Popup;

    public BattlePanel_Status pvp_stat;

    public GameObject Popup_ChampInfo;
    public GameObject PVPPopup;
    public GameObject MatchingPanel;

    public UILabel txt_IP;
    public UILabel txt_RP;


    public bool bSelectMode;
    public int nSelectedTab;
    public GameObject[] Tabs;

    public GameObject Equip_Alarm;
    public GameObject Skill_Alarm;

    /// <summary>
    /// True while the champion carousel is open; SelectCameraWork reads it every frame to pick the
    /// camera target.
    /// </summary>
    public bool bOpenCharacterList;
    public GameObject Character_Info;

    public Champ_EquipSlot[] Champ_Item;

    public ChampionStatInfo c_info;

    /// <summary>
    /// Dimmed text color MenuReset gives every unselected tab; the selected tab gets white instead.
    /// </summary>
    Color baseFont = new Color(0.8039216f, 0.74509805f, 0.56862745f, 1);

    /// <summary>
    /// Champion index chosen in the carousel, set outside this class and read by SelectChampion and
    /// ChampionBuy.
    /// </summary>
    public static int nSelectChampion;
    public static int nSelectSkin;

    public RewardBox[] RewardBox;

    public GameObject Popup_AIBattle;
    public BattlePanel_Status[] AI_Battle_Status;
    public GameObject Popup_Recommend;

    public GameObject PVP_SelectMode;
    
    public GameObject TierUp_Panel;
    public UISprite img_Tier;
    public UILabel txt_TierUp;
    public UILabel txt_Cong;
    public UILabel txt_TierUp_Button;
    public UILabel txt_Exit;
    public UILabel txt_Exit_Yes;
    public UILabel txt_Exit_No;
    public GameObject Popup_LoadRestart;
    public UILabel txt_restart_descript;
    public UILabel txt_restart_button;

    public UILabel txt_FarmingMode_Descript;
    public UILabel txt_FarmingMode_Button;
    public UILabel txt_FarmingMode_check;
    public UILabel txt_PVP_Notice;
    public UILabel txt_PVP_Notice_Yes;
    public UILabel txt_PVP_RankGame;
    public UILabel txt_PVP_Friend;
    public UILabel txt_PVP_MatchFound;
    public UILabel txt_PVP_Accept;
    public UILabel txt_PVP_Decline;
    public UILabel txt_ItemEquipGuide;
    public UILabel txt_GetFreeRP_3;

    public GameObject Loading;

    public GameObject serachingPVP;
    public UISprite img_pvp_Tier;
    public GameObject PVP_NoticePopup;
    public GameObject PVP_Friend_Room;

    public GameObject RewardObjects;
    public GameObject SelectObjects;
    public UIButton btn_OpenSelectMode;

    public GameObject item_notice;

    public GameObject farming_Check;

    public GameObject Popup_Farming;

    public UILabel txt_key;
    public UILabel txt_key_timer;
    public UILabel txt_key_title;

    void Start()
    {
        if (Global.bMute)
            GetComponent<AudioSource>().enabled = false;

        SetStrings();
        CheckFarmingMode();

        // Restores normal time so that Time.deltaTime is not zero; with a zero time scale the
        // camera Lerp in SelectCameraWork would never move.
        Time.timeScale = 1;

        Ads.ShowBanner();

        // Must be assigned before CheckItemGuide further down, which reaches its fields through
        // UIManager.uiManager.
        uiManager = this;
        SettingItemSlot();
        Global.current_scene = Global.CurrentScene.Main;
        Global.ListClear();
        CheckGoods();

        // Captured before the first Update so SelectCameraWork has a return target.
        camOriginPos = cam.transform.position;
        MainMenu(Tabs[0]);
        EquipmentUI.equip_ui = MainUI[1].GetComponent<EquipmentUI>();

        ResetListScroll();
        // Entries are created only when none are already in the list, so entries that already
        // exist are reused and only refreshed by the loop below.
        if (CharacterList.Count == 0)
        {
            for (int i = 0; i < Global.Champion_Base.Count; i++)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/UI_Prefabs/CharacterList")) as GameObject;
                SelectScroll_Object temp = go.GetComponent<SelectScroll_Object>();
                go.transform.SetParent(CharacterScroll.transform);
                // Example: champion 2 sits at x = 880, which is the offset ResetListScroll scrolls
                // to when champion 2 is selected.
                go.transform.localPosition = new Vector3(440 * i, -40, 0);

                if (i == Global.pData.selected_champ)
                    go.transform.localScale = Vector3.one;
                else
                    go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                   
                temp.txt_name.text = Global.ChampName[i].text;
                temp.index = i;

                // Only the selected entry is activated here; ResetCamera and OpenCharacterList
                // control the others afterwards.
                if (i == Global.pData.selected_champ)
                    go.gameObject.SetActive(true);
            
                CharacterList.Add(temp);
            }
        }
      
        CheckChampionsEquipment();
        c_info.champ = Global.MyChampion;
        c_info.CheckChampionStatus();

        // Runs for every entry, including ones that already existed, so names and the 1 / 0.8
        // scaling always match the current selection.
        for (int i = 0; i < CharacterList.Count; i++)
        {
            CharacterList[i].txt_name.text = Global.ChampName[i].text;

            if (i == Global.pData.selected_champ)
                CharacterList[i].transform.localScale = Vector3.one;
            else
                CharacterList[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
       
        CheckAlarm();
        CheckItemGuide();
        CheckTier();

        // Sends the AI rating to the leaderboard each time the menu loads.
        Global.gpgs.SendLeaderBoardScore(Global.pData.ai_rating, 0);
    }

    //스트링값 불러오기
    void SetStrings()
    {
        // Title i reads string 1 + i, so title 0 shows string 1, title 1 shows string 2, and so
        // on.
        for (int i = 0; i < MainMenu_Title.Length; i++)
            MainMenu_Title[i].text = Global.Strings[1 + i].text;

         txt_TierUp_Button.text = Global.Strings[63].text;
         txt_Exit.text = Global.Strings[100].text;
         txt_Exit_Yes.text = Global.Strings[101].text;
         txt_Exit_No.text = Global.Strings[102].text;
         txt_restart_descript.text = Global.Strings[110].text;
         txt_restart_button.text = Global.Strings[111].text;
         // Strings are looked up by fixed positions in Global.Strings; some positions, such as 63
         // and 101, fill more than one label.
         txt_FarmingMode_Button.text = Global.Strings[63].text;
         txt_FarmingMode_Descript.text = Global.Strings[114].text;
         txt_FarmingMode_check.text = Global.Strings[115].text;
         // The number is added after the localized text, so only the words come from the table.
         txt_GetFreeRP_3.text = Global.Strings[7].text + " 3";
         txt_PVP_Notice.text = Global.Strings[117].text;
         txt_PVP_RankGame.text = Global.Strings[118].text;
         txt_PVP_Friend.text = Global.Strings[119].text;
         txt_PVP_MatchFound.text = Global.Strings[129].text;
         txt_PVP_Accept.text = Global.Strings[130].text;
         txt_PVP_Decline.text = Global.Strings[131].text;
         txt_PVP_Notice_Yes.text = Global.Strings[101].text;
         txt_ItemEquipGuide.text = Global.Strings[133].text;
         txt_key_title.text = Global.Strings[134].text;
    }

      
    void CheckTier()
    {
        txt_Cong.text = Global.Strings[51].text;

        // Compares the tier of each rating rather than the raw value, so a gain that stays inside
        // the same tier opens nothing.
        if (Global.CheckMyTier(Global.pData.ai_rating) > Global.CheckMyTier(Global.pData.ai_rating_prev))
        {
            // Moving the previous rating up to the current one means this panel opens only once
            // for each promotion.
            Global.pData.ai_rating_prev = Global.pData.ai_rating;
            Global.CheckTier(Global.pData.ai_rating, img_Tier, null, txt_TierUp, false);
            SoundManager.PlaySound(Global.SFX, 61);
            Global.OpenUI(TierUp_Panel);
        }

        // Uses the same panel, sprite and label as the AI check; if both tiers rise together, the
        // PVP result is written last and is the one shown.
        if (Global.CheckMyTier(Global.pData.pvp_rating) > Global.CheckMyTier(Global.pData.pvp_rating_prev))
        {
            Global.pData.pvp_rating_prev = Global.pData.pvp_rating;
            Global.CheckTier(Global.pData.pvp_rating, img_Tier, null, txt_TierUp, true);
            SoundManager.PlaySound(Global.SFX, 61);
            Global.OpenUI(TierUp_Panel);
        }
    }

    //캐릭터 선택 리스트 위치 초기화
    public void ResetListScroll()
    {
        // The clip offset and the panel position move by the same amount in opposite directions.
        // For champion 2, the offset is 880 and the x position is -880, which keeps the entry at
        // 880 in view.
        CharacterScroll.GetComponent<UIPanel>().clipOffset = new Vector2(Global.pData.selected_champ * 440, 0);
        CharacterScroll.transform.localPosition = new Vector3(-(Global.pData.selected_champ * 440), 120, 0);
    }

    void Update()
    {
        SelectCameraWork();
    }

    //메인메뉴 선택
    public void MainMenu(GameObject pressed)
    {
        //같은 메뉴는 다시 선택하지 않음
        if (pressed.name == Tabs[nSelectedTab].name)
            return;

        // An open champion info popup is closed and the view goes back to the main layout before
        // the tab switches.
        if (Popup_ChampInfo.activeInHierarchy)
        {
            Popup_ChampInfo.GetComponent<Champion_Info>().CloseInfo();
            Back();
        }

        SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Menu_Switch);
      
        // Greys all tabs, hides every tab page and closes popups, so only the chosen tab is shown
        // after the switch below.
        MenuReset();
        item_notice.SetActive(false);

        // A name that matches no case leaves nSelectedTab unchanged, so the previously selected
        // tab is highlighted again.
        switch (pressed.name)
        {
            //게임 모드 선택
            case "btn_Main":
                nSelectedTab = 0;
                ChracterUI.SetActive(true);
                CharacterPanel.SetActive(true);
                Character_Info.SetActive(false);
                break;
            case "btn_Inventory":
                nSelectedTab = 1;
                ChracterUI.SetActive(true);
                CharacterPanel.SetActive(true);
                Character_Info.SetActive(true);
                break;
            case "btn_Upgrade":
                nSelectedTab = 2;
                // The Upgrade, Shop and Settings tabs hide the carousel panel but leave ChracterUI
                // as it was.
                CharacterPanel.SetActive(false);
                Character_Info.SetActive(true);
                break;
            case "btn_Shop":
                nSelectedTab = 3;
                CharacterPanel.SetActive(false);
                Character_Info.SetActive(true);
                break;
            case "btn_Settings":
                nSelectedTab = 4;
                CharacterPanel.SetActive(false);
                Character_Info.SetActive(true);
                break;
        }

        MainUI[nSelectedTab].SetActive(true);
        Tabs[nSelectedTab].transform.localScale = new Vector3(1, 1, 1);
        Tabs[nSelectedTab].GetComponent<UILabel>().color = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().defaultColor = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().disabledColor = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().pressed = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().hover = Color.white;
        // The selection marker is moved under the chosen tab and reset to its origin, so it
        // follows that tab's layout.
        MenuSelected.SetParent(Tabs[nSelectedTab].transform);
        MenuSelected.transform.localPosition = Vector3.zero;
        MenuSelected.transform.localScale = Vector3.one;

        ResetCamera();
    }

    //캐릭터 선택씬 카메라 움직임
    public void SelectCameraWork()
    {
        if (bOpenCharacterList)
        {
            // A factor of 5 × deltaTime moves the camera a share of the remaining distance each
            // frame; at 60 fps that is about 8%. The camera slows as it nears the target.
            cam.transform.position = Vector3.Lerp(cam.transform.position, new Vector3(6.0f, 0.0f, -10.0f), 5.0f * Time.deltaTime);
            // The UI camera copies the main camera so that both views move together.
            UI_Camera.transform.position = cam.transform.position;
        }
        else if (cam.transform.position.x != camOriginPos.x)
        {
            cam.transform.position = Vector3.Lerp(cam.transform.position, camOriginPos, 5.0f * Time.deltaTime);
            UI_Camera.transform.position = cam.transform.position;
        }
    }

    void MenuReset()
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            // Every tab is set to the unselected look here; MainMenu or OpenSelectGameMode then
            // restores one tab to full size and white.
            Tabs[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

     
            Tabs[i].GetComponent<UILabel>().color = baseFont;
            Tabs[i].GetComponent<UIButton>().defaultColor = baseFont;
            Tabs[i].GetComponent<UIButton>().disabledColor = baseFont;
            Tabs[i].GetComponent<UIButton>().pressed = baseFont;
            Tabs[i].GetComponent<UIButton>().hover = baseFont;
        }

        for (int i = 0; i < MainUI.Length; i++)          
            MainUI[i].SetActive(false);

        Global.CloseAllPopup();

        // The PVP panel must close first, because it switches SelectObjects back on;
        // CloseSelectGameMode then sees it active, hides it and shows RewardObjects again.
        Close_PVP_SelectMode();
        CloseSelectGameMode();
        ResetCamera();
    }

    //캐릭터 선택 카메라 리셋
    void ResetCamera()
    {
        // Does nothing unless the carousel is open; clearing the flag makes SelectCameraWork move
        // the cameras back to the origin.
        if (bOpenCharacterList)
        {
            bOpenCharacterList = false;

            CharacterScroll.enabled = false;
            ListArrow_R.SetActive(false);
            ListArrow_L.SetActive(false);
            CharacterButton.SetActive(false);
            btn_ListClose.SetActive(false);

            for (int i = 0; i < CharacterList.Count; i++)
            {
                // Hides every entry except the one for pdata's selected_champ, so only that
                // champion stays on screen.
                if (i != Global.pData.selected_champ)
                    CharacterList[i].gameObject.SetActive(false);

                if (i == Global.pData.selected_champ)
                    CharacterList[i].transform.localScale = Vector3.one;
                else
                    CharacterList[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }

            // Scrolls back to the selected champion, which may differ from the entry last viewed
            // in the carousel.
            ResetListScroll();
        }
    }

    //캐릭터 선택 리스트 오픈
    public void OpenCharacterList()
    {
        // Same closing order as MenuReset, so SelectObjects ends up hidden and RewardObjects
        // shown.
        Close_PVP_SelectMode();
        CloseSelectGameMode();

        // Setting the flag makes SelectCameraWork move the cameras toward the list view on the
        // next frames.
        bOpenCharacterList = true;
        CharacterScroll.enabled = true;
        btn_ListClose.SetActive(true);

        for (int i = 0; i < MainUI.Length; i++)
            MainUI[i].SetActive(false);

        // All entries become visible so the player can scroll through them; ResetCamera hides them
        // again.
        for (int i = 0; i < CharacterList.Count; i++)
        {
            CharacterList[i].gameObject.SetActive(true);
        }

        ChracterUI.SetActive(false);
        CharacterButton.SetActive(true);
    }

    //이전으로
    public void Back()
    {
        // Closes the carousel first so that the main page and character UI are shown over a reset
        // list. The tab highlight and nSelectedTab are not changed.
        ResetCamera();
        MainUI[0].SetActive(true);
        ChracterUI.SetActive(true);
        CharacterPanel.SetActive(true);
        btn_ListClose.SetActive(false);
    }

    //팝업닫기
    public void PopupClose(GameObject popup)
    {
        ResetCamera();
        Global.ClosePopup(popup);
    }

    //캐릭터 선택
    public void SelectChampion()
    {
        if (Popup_ChampInfo.activeInHierarchy)
        {
            Popup_ChampInfo.GetComponent<Champion_Info>().CloseInfo();
        }


        // The new selection must be stored before Back runs, because ResetCamera and
        // ResetListScroll read selected_champ to decide which entry stays visible and where to
        // scroll.
        Global.pData.selected_champ = nSelectChampion;
        Global.MySelectedChampion =  Global.pData.GetMySelectedChampion(Global.pData.selected_champ);
        Global.SetMyChampion();

        c_info.champ = Global.MyChampion;

        for (int i = 0; i < CharacterList.Count; i++)
        {
            // For entries built in Start, index equals the position, so this condition hides only
            // entries whose stored index differs from their position.
            if (i != CharacterList[i].index)
                CharacterList[i].gameObject.SetActive(false);
        }

        // Equipment slots and stats are rebuilt for the champion that was just chosen.
        CheckChampionsEquipment();
        c_info.CheckChampionStatus();

        SelectScroll.CheckButtonState();

        Back();
    }

    //캐릭터 구입
    public void ChampionBuy()
    {
        // The check uses greater-or-equal, so a balance exactly equal to the price is enough.
        if (Global.pData.ip >= Global.Champion_Base[nSelectChampion].price)
        {
            SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.PopupOpen);
            Global.pData.UseIP(Global.Champion_Base[nSelectChampion].price);

            ChampionInfo temp = new ChampionInfo(nSelectChampion);
            // Adds the champion to the owned list, then refreshes the scroll buttons and the entry
            // so they show it as owned, and saves the data.
            Global.pData.Champs.Add(temp);

            SelectScroll.CheckButtonState();
            CharacterList[nSelectChampion].Setting();
            PlayerData.Save();
        }
        else
        {
            SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Alert);
            // Too little currency only plays an alert and shows a notice; nothing changes.
            Global.SetNoticeAlarm(Global.Strings[26].text);
        }
    }

    //착용 아이템 확인
    public void CheckChampionsEquipment()
    {
        for (int i = 0; i < Global.MySelectedChampion.equip.Length; i++)
        {
            // An equip index of 999 is treated as an empty slot, and that slot gets a null item.
            // Champ_Item needs at least as many entries as equip.
            if (Global.MySelectedChampion.equip[i].index == 999)
            {
                Champ_Item[i].item = null;
                Champ_Item[i].Setting();
            }
            else
            {
                Champ_Item[i].item = Global.PickItemData(Global.MySelectedChampion.equip[i]);
                Champ_Item[i].Setting();
            }
        }
    }

    //게임 모드 선택
    public void GameModeSelect(GameObject pressed)
    {
        switch(pressed.name)
        {
            case "btn_AI":
                // The AI button works in two steps: the first press fills the matchup panel and
                // opens it, and a press while that panel is showing starts the match.
                if (Popup_AIBattle.activeInHierarchy)
                {
                    GameEngine.mode = GameEngine.GameMode.Solo;
                    SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.GameStart);
                    // The current ratings are saved as the previous ones so that CheckTier can
                    // detect a tier change when the menu loads again.
                    Global.pData.ai_rating_prev = Global.pData.ai_rating;
                    Global.pData.pvp_rating_prev = Global.pData.pvp_rating;
                    SceneManager.LoadScene("GameScene");
                }
                else
                {
                    // Slot 0 shows the AI opponent and its rating, and slot 1 shows the player's
                    // champion and AI rating.
                    AI_Battle_Status[0].champ = Global.pData.AI;
                    AI_Battle_Status[0].rating = Global.pData.AI.rating;

                    AI_Battle_Status[1].champ = Global.MyChampion;
                    AI_Battle_Status[1].rating = Global.pData.ai_rating;
                    Global.OpenUI(Popup_AIBattle);
             
                }
                break;
            case "btn_PVP":
                // The notice opens only the first time while Global.bOpenPVPNotice is false; the
                // flag then stays true.
                if (!Global.bOpenPVPNotice)
                {
                    Global.OpenUI(PVP_NoticePopup);
                    Global.bOpenPVPNotice = true;
                }
                CheckEnterPVP_Key();
                    
                Global.CheckTier(Global.pData.pvp_rating, img_pvp_Tier, null, null, true);

                // Replaces the mode choice with the PVP sub-choice; Close_PVP_SelectMode switches
                // them back.
                SelectObjects.SetActive(false);
                PVP_SelectMode.SetActive(true);
                break;
        }
    }

    //게임 모드 선택
    public void Select_PVP(GameObject pressed)
    {
        // A key count of zero or less blocks both PVP options with an alert. This method does not
        // spend a key.
        if(Global.pData.pvp_key <= 0)
        {
            SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Alert);
            Global.SetNoticeAlarm(Global.Strings[135].text);
            return;
        }
        
        switch (pressed.name)
        {
            case "PVP":
                pvp_stat.champ = Global.MyChampion;
                pvp_stat.rating = Global.pData.pvp_rating;
                // Clears any earlier acceptance before the popup opens.
                PVPPopup.GetComponent<PVP_Popup>().bAccept = false;
                Global.OpenUI(PVPPopup);
                
                break;
            case "Friend":
                Global.OpenUI(PVP_Friend_Room);
                break;
        }
    }

    //게임 모드 버튼 클릭
    public void OpenSelectGameMode()
    {
        SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Popup);
        item_notice.SetActive(false);
        // Resets all tabs and closes panels. If SelectObjects is already showing, this also plays
        // the cancel sound through CloseSelectGameMode.
        MenuReset();

        // Repeats MainMenu's setup for tab 0, but without the early return for the same tab, so it
        // also runs while tab 0 is already selected.
        nSelectedTab = 0;
        ChracterUI.SetActive(true);
        CharacterPanel.SetActive(true);
        Character_Info.SetActive(false);

        MainUI[nSelectedTab].SetActive(true);
        Tabs[nSelectedTab].transform.localScale = new Vector3(1, 1, 1);
        Tabs[nSelectedTab].GetComponent<UILabel>().color = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().defaultColor = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().disabledColor = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().pressed = Color.white;
        Tabs[nSelectedTab].GetComponent<UIButton>().hover = Color.white;
        MenuSelected.SetParent(Tabs[nSelectedTab].transform);
        MenuSelected.transform.localPosition = Vector3.zero;
        MenuSelected.transform.localScale = Vector3.one;

        ResetCamera();

        // The open button is disabled and dimmed to half alpha while the mode choice is showing;
        // CloseSelectGameMode undoes all four of these changes.
        btn_OpenSelectMode.enabled = false;
        btn_OpenSelectMode.GetComponent<UISprite>().alpha = 0.5f;
        RewardObjects.SetActive(false);
        SelectObjects.SetActive(true);
    }

    //적용 게임 모드 닫기
    public void CloseSelectGameMode()
    {
        // Acts only while the mode choice is visible, so calling it when that choice is closed
        // plays no sound.
        if (SelectObjects.activeInHierarchy)
        {
            SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Cancel);
            btn_OpenSelectMode.enabled = true;
            btn_OpenSelectMode.GetComponent<UISprite>().alpha = 1;
            RewardObjects.SetActive(true);
            SelectObjects.SetActive(false);
        }
    }

    public void Close_PVP_SelectMode()
    {
        // Going back from PVP options returns to the general mode choice, not to the reward view.
        if(PVP_SelectMode.activeInHierarchy)
        {
            SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Cancel);
            PVP_SelectMode.SetActive(false);
            SelectObjects.SetActive(true);
        }
    }

    //AI 게임 시작
    public void LoadGameScene()
    {
        // Saves the ratings the same way as the AI path in GameModeSelect. GameEngine.mode is not
        // set here, so it keeps its last value.
        Global.pData.ai_rating_prev = Global.pData.ai_rating;
        Global.pData.pvp_rating_prev = Global.pData.pvp_rating;

        SoundManager.PlaySound(Global.SFX, 58);
        SceneManager.LoadScene("GameScene");
    }

    //재화 확인
    public void CheckGoods()
    {
        // Only updates the labels; call it after ip or rp changes so the display stays current.
        txt_IP.text = Global.pData.ip.ToString();
        txt_RP.text = Global.pData.rp.ToString();
    }

    void SettingItemSlot()
    {
        // The loop runs for the number of save-data box slots, so RewardBox needs at least that
        // many entries.
        for (int i = 0; i < Global.pData.boxSlot.Length; i++)
        {
            RewardBox[i].BoxSetting();
        }
    }

    //보상박스 동영상 감상
    public void GetADBox()
    {
        Global.ads.ShowReward(0);
    }

    public void ShowOfferWall()
    {
        Global.ads.ShowOfferWall();
    }

    //강화 확인 알람
    public void CheckAlarm()
    {
        // Both alarms are switched off first, so each one reflects only the current data.
        Equip_Alarm.SetActive(false);
        Skill_Alarm.SetActive(false);

        // The activeInHierarchy guards skip the remaining categories once an alarm is on. Because
        // they also depend on parent objects being active, all categories are scanned when a
        // parent is inactive.
        if (!Equip_Alarm.activeInHierarchy)
            for (int i = 0; i < Global.pData.Items_AD.Length; i++)
            {
                // Owned item i is matched to Item_Data entry i of the same slot type. The alarm
                // needs enough cards for the next level and enough currency for the price.
                if ((Global.pData.Items_AD[i].currentCard >= Global.Item_Data[(int)EquipmentUI.EquipSlot.AD][i].CheckNeedEXP()) && (Global.pData.ip >= Global.Item_Data[(int)EquipmentUI.EquipSlot.AD][i].SetUpgradePrice()))
                {
                    Equip_Alarm.SetActive(true);
                    break;
                }
            }
        if (!Equip_Alarm.activeInHierarchy)
    
            for (int i = 0; i < Global.pData.Items_AP.Length; i++)
            {
                if ((Global.pData.Items_AP[i].currentCard >= Global.Item_Data[(int)EquipmentUI.EquipSlot.AP][i].CheckNeedEXP())
                    && (Global.pData.ip >= Global.Item_Data[(int)EquipmentUI.EquipSlot.AP][i].SetUpgradePrice()))
                {
                    Equip_Alarm.SetActive(true);
                    break;
                }
            }

        if (!Equip_Alarm.activeInHierarchy)
            for (int i = 0; i < Global.pData.Items_Armors.Length; i++)
            {
                if ((Global.pData.Items_Armors[i].currentCard >= Global.Item_Data[(int)EquipmentUI.EquipSlot.Armor][i].CheckNeedEXP()) && (Global.pData.ip >= Global.Item_Data[(int)EquipmentUI.EquipSlot.Armor][i].SetUpgradePrice()))
                {
                    Equip_Alarm.SetActive(true);
                    break;
                }
            }

        if (!Equip_Alarm.activeInHierarchy)
            for (int i = 0; i < Global.pData.Items_Acc.Length; i++)
            {
                if ((Global.pData.Items_Acc[i].currentCard >= Global.Item_Data[(int)EquipmentUI.EquipSlot.Acc][i].CheckNeedEXP()) && (Global.pData.ip >= Global.Item_Data[(int)EquipmentUI.EquipSlot.Acc][i].SetUpgradePrice()))
                {
                    Equip_Alarm.SetActive(true);
                    break;
                }
            }

        if (!Skill_Alarm.activeInHierarchy)
            for (int i = 0; i < Global.MySelectedChampion.skill_Cards.Length; i++)
            {
                // The skill price is 500 × (level + 1) and is tripled for skill 3. For example,
                // level 2 costs 1500, or 4500 for skill 3.
                int skill_up_price = 500 * (Global.MySelectedChampion.skill_levels[i] + 1);

                if (i == 3)
                    skill_up_price *= 3;

                // All three conditions must hold: the skill allows upgrades, the champion has
                // enough cards, and the player has enough currency.
                if (Global.Skill_Data[Global.MySelectedChampion.index][i].available_upgrade &&
                   (Global.MySelectedChampion.skill_Cards[i] >= Global.MySelectedChampion.CheckNeedSkillCards(i)) &&
                   (Global.pData.ip >= skill_up_price))

                {
                    Skill_Alarm.SetActive(true);
                    break;
                }
            }
    }

    public void CheckItemGuide()
    {
        // Depends on CheckAlarm having run first. It only ever turns the notice on; MainMenu and
        // OpenSelectGameMode hide it.
        if (!Global.MySelectedChampion.CheckEquipItem_AllEmpty() && UIManager.uiManager.Equip_Alarm.activeInHierarchy)
           UIManager.uiManager.item_notice.SetActive(true);
    }

    //게임 끄기
    public void ExitGame()
    {
        // Saves before quitting so that progress is written first.
        PlayerData.Save();
        Application.Quit();
    }

    //PreLoad 씬 불러오기
    public void ReloadGame()
    {
        // The object named Global is destroyed before PreLoad loads, so the reload starts without
        // it.
        Destroy(GameObject.Find("Global"));
        SceneManager.LoadScene("PreLoad");
    }

    public void Matching_PVP()
    {
        SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Button2);
        // The matching popup's bar is reset to empty and its timer to 10 before the panel opens.
        PVPPopup.GetComponent<PVP_Popup>().LoadingBar.fillAmount = 0;
        PVPPopup.GetComponent<PVP_Popup>().matchingTime = 10;
        Global.OpenUI(MatchingPanel);
    }

    public void OpenFreeRP_2()
    {
        Global.OpenUI(Popup_Recommend);
    }

    void CheckFarmingMode()
    {
        farming_Check.SetActive(Global.bFarmingMode);
    }

    public void OnSwitchFarmingMode()
    {
        // The explanation popup appears only while no "Farming" key exists; the SetString below
        // creates that key, so the popup shows once.
        if (!PlayerPrefs.HasKey("Farming"))
        {
            Global.OpenUI(Popup_Farming);
        }

        Global.bFarmingMode = !Global.bFarmingMode;
     
        // Stored as the text of the bool, which is "True" or "False".
        PlayerPrefs.SetString("Farming", Global.bFarmingMode.ToString());
        // The integer overload excludes the maximum, so rn is 0 to 3.
        int rn = UnityEngine.Random.Range(0, 4);

        // The AI opponent is rebuilt from the champion's farming_mmr when farming is on, and from
        // the AI rating when it is off.
        if (Global.bFarmingMode)
        {
            Global.pData.AI = Global.SetAI(rn, Global.MySelectedChampion.farming_mmr);
        }
        else
        {
            Global.pData.AI = Global.SetAI(rn, Global.pData.ai_rating);
        }

        CheckFarmingMode();
    }

    public void GetFreeRP_AD()
    {
        // Shows the reward ad only once the cooldown is zero or below; otherwise the press does
        // nothing.
        if (Global.pData.rpCooltime <= 0)
        {
            Global.ads.ShowReward(5);
        }
    }

    public void CheckEnterPVP_Key()
    {
        // Shows the key count against 5, such as "3 / 5"; the timer label is always set to "00:00"
        // here.
        txt_key.text = Global.pData.pvp_key + " / 5";
        txt_key_timer.text = "00:00";
    }
}
