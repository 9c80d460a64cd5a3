using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.SimpleAndroidNotifications;

/// <summary>
/// The persistent game object "Global" of the PreLoad scene. It loads the settings, the data files
/// and the save, keeps them for every scene, counts down the save's real-time timers and holds the
/// helpers the other scripts share (popups, notices, damage labels, tiers, AI, item texts).
/// UIManager.ReloadGame destroys it and loads PreLoad again, which starts everything anew.
/// </summary>
public class Global : MonoBehaviour
{
    public static Global global;

    public enum CurrentScene
    {
        Main,
        Game
    }

    /// <summary>
    /// Item_Data and the owned item lists are indexed by these values.
    /// </summary>
    public enum ItemType
    {
        Attack,
        MagicAttack,
        Defence,
        Support
    }

    /// <summary>
    /// Player.Damaged takes these as int: 0 physical, 1 magical.
    /// </summary>
    public enum DamageType
    {
        Physical,
        Magical
    }

    //================================================
    // references
    //================================================
    public static AudioSource SFX;
    public static Ads ads;
    public static GPGS gpgs;

    // 프리팹 (Resources)
    public static GameObject[] Characters;          // 챔피언 번호 순서
    public static GameObject[] Creatures;
    public static GameObject Equip_Item_Slot;
    public static GameObject Ezreal_Q_Hit, Ezreal_W_Hit, Ezreal_R_Hit;
    public static GameObject Leblanc_Q_Hit, Leblanc_Q_Hit_R, Leblanc_W_Hit, Leblanc_W_Hit_R;
    public static GameObject Kennen_Skill_Hit, Kennen_R_Hit;
    public static GameObject Lucian_Q_Hit, Lucian_Passive_Hit, Lucian_R_Hit;
    static GameObject NoticeAlarm_Prefab;
    static GameObject DamageLabel_Prefab;

    // 풀
    static List<GameObject> NoticeAlarm_Pool = new List<GameObject>();
    static List<GameObject> DamageLabel_Pool = new List<GameObject>();

    //================================================
    // data
    //================================================
    public static PlayerData pData;
    public static List<StringData> Strings, ChampName, BoxName, SkillName, RecommendGame, RecommendDescript;
    public static List<Champion> Champion_Base;
    public static List<List<Skill>> Skill_Data;
    public static List<List<ItemData>> Item_Data;
    public static List<ItemData> AllItem;

    public static ChampionInfo MySelectedChampion;
    public static Champion MyChampion, EnemyChampion;

    //================================================
    // state
    //================================================
    public static StringBuilder sb = new StringBuilder();
    public static List<GameObject> loadedObject = new List<GameObject>();    // 열려 있는 팝업
    public static CurrentScene current_scene;

    public static bool bMute;
    public static bool bNotify;
    public static bool bFarmingMode;
    public static bool bOpenPVPNotice;
    public static bool bReserveShare;
    public static bool bSearchingPlayer;
    public static bool bLongAspect;
    public static int Language;             // 0 : ko, 1 : en

    /// <summary>
    /// Wait after a free RP ad, in ticks: 10 minutes.
    /// </summary>
    public static long rpCooltime = 6000000000L;
    public static int nReduceCooltimeBoxIndex;
    public static int Friend_1_SelectChamp, Friend_2_SelectChamp;

    /// <summary>
    /// Seconds left to wait in a PvP room for the opponent (EZ_PhotonNetwork sets it on joining);
    /// when it runs out in the lobby the search is canceled.
    /// </summary>
    public float searchTime;

    /// <summary>
    /// Wait between two shop lists, in ticks: 30 minutes.
    /// </summary>
    const long ShopRefreshTime = 18000000000L;

    /// <summary>
    /// Real time, in ticks, that passed since the save was written while the game was closed or in
    /// the background; the next Update takes it off the timers.
    /// </summary>
    static long timeAway;

    // 티어 시작 점수 : 배치 전, 브론즈, 실버, 골드, 플래티넘, 다이아몬드, 마스터, 그랜드마스터, 챌린저
    static readonly int[] TierRating = { 0, 1100, 1200, 1400, 1600, 1800, 2000, 2300, 2600 };

    void Awake()
    {
        global = this;
        DontDestroyOnLoad(gameObject);

        SFX = GetComponent<AudioSource>();
        ads = GetComponent<Ads>();
        gpgs = GetComponent<GPGS>();

        Characters = new GameObject[]
        {
            Resources.Load<GameObject>("Ezreal_1"),
            Resources.Load<GameObject>("Leblanc_1"),
            Resources.Load<GameObject>("Lucian_1"),
            Resources.Load<GameObject>("Kennen_1")
        };
        Creatures = new GameObject[] { Resources.Load<GameObject>("RockCrab") };

        Ezreal_Q_Hit = Resources.Load<GameObject>("Prefabs/Effects/Ezreal_Q_Hit");
        Ezreal_W_Hit = Resources.Load<GameObject>("Prefabs/Effects/Ezreal_W_Hit");
        Ezreal_R_Hit = Resources.Load<GameObject>("Prefabs/Effects/Ezreal_R_Hit");
        Leblanc_Q_Hit = Resources.Load<GameObject>("Prefabs/Effects/Leblanc_Q_Hit");
        Leblanc_Q_Hit_R = Resources.Load<GameObject>("Prefabs/Effects/Leblanc_Q_Hit_R");
        Leblanc_W_Hit = Resources.Load<GameObject>("Prefabs/Effects/Leblanc_W_Hit");
        Leblanc_W_Hit_R = Resources.Load<GameObject>("Prefabs/Effects/Leblanc_W_Hit_R");
        Kennen_Skill_Hit = Resources.Load<GameObject>("Prefabs/Effects/Kennen_Skill_Hit");
        Kennen_R_Hit = Resources.Load<GameObject>("Prefabs/Effects/Kennen_R_Hit");
        Lucian_Q_Hit = Resources.Load<GameObject>("Prefabs/Effects/Lucian_Q_Hit");
        Lucian_Passive_Hit = Resources.Load<GameObject>("Prefabs/Effects/Lucian_Passive_Hit");
        Lucian_R_Hit = Resources.Load<GameObject>("Prefabs/Effects/Lucian_R_Hit");

        Equip_Item_Slot = Resources.Load<GameObject>("Prefabs/UI_Prefabs/Equip_ItemList_Slot");
        NoticeAlarm_Prefab = Resources.Load<GameObject>("Prefabs/UI_Prefabs/NoticeAlarm");
        DamageLabel_Prefab = Resources.Load<GameObject>("Prefabs/UI_Prefabs/DamageLabel");
    }

    void Start()
    {
        // Settings writes the flags with bool.ToString, that is "True" or "False".
        bMute = PlayerPrefs.GetString("Mute", false.ToString()) == true.ToString();
        bNotify = PlayerPrefs.GetString("Notify", true.ToString()) == true.ToString();
        bFarmingMode = PlayerPrefs.GetString("Farming", false.ToString()) == true.ToString();
        Language = PlayerPrefs.GetInt("Language", 1);

        SFX.enabled = !bMute;

        // Screens wider than 16:9 keep the scenes' camera size (ScalableCamera).
        bLongAspect = (float)Screen.width / (float)Screen.height > 1.8f;

        //데이터 불러오기
        LoadStrings();
        Champion_Base = Champion.LoadBase();
        Skill_Data = Skill.Load();
        Item_Data = ItemData.Load();
        AllItem = new List<ItemData>();
        for (int i = 0; i < Item_Data.Count; i++)
            AllItem.AddRange(Item_Data[i]);

        //세이브 불러오기
        pData = PlayerData.Load();
        timeAway = DateTime.UtcNow.Ticks - pData.savedTime;

        MySelectedChampion = pData.GetMySelectedChampion(pData.selected_champ);
        SetMyChampion();

        if (pData.AI == null)
        {
            int rn = UnityEngine.Random.Range(0, 4);
            pData.AI = SetAI(rn, bFarmingMode ? MySelectedChampion.farming_mmr : pData.ai_rating);
        }

        if (pData.refreshShopList <= 0)
            RefreshShopList();

        bSearchingPlayer = false;
        loadedObject.Clear();

        // A box notification left from the last run is not needed while the game is open.
        NotificationHelper.CancelAll();

        SceneManager.LoadScene("MainScene");
    }

    //================================================
    // timers
    //================================================
    void Update()
    {
        // Timers are real time in ticks, so pausing a match (timeScale) does not stop them.
        long elapsed = (long)(Time.unscaledDeltaTime * TimeSpan.TicksPerSecond) + timeAway;
        timeAway = 0;
        bool bLobby = current_scene == CurrentScene.Main && UIManager.uiManager != null;

        //보상 상자
        for (int i = 0; i < pData.boxSlot.Length; i++)
        {
            if (pData.boxSlot[i].bEmpty || pData.boxSlot[i].remainTime <= 0)
                continue;

            pData.boxSlot[i].remainTime -= elapsed;
            if (pData.boxSlot[i].remainTime < 0)
                pData.boxSlot[i].remainTime = 0;

            if (bLobby)
            {
                if (pData.boxSlot[i].remainTime > 0)
                    UIManager.uiManager.RewardBox[i].OpenText.text = TimeText(pData.boxSlot[i].remainTime);
                else
                    UIManager.uiManager.RewardBox[i].BoxSetting();
            }
        }

        //상점 갱신
        if (pData.refreshShopList > 0)
        {
            pData.refreshShopList -= elapsed;
            if (pData.refreshShopList <= 0)
            {
                RefreshShopList();
                PlayerData.Save();

                if (bLobby)
                {
                    // MainUI[3] is the panel of the shop tab; an open shop shows the new list now.
                    Shop shop = UIManager.uiManager.MainUI[3].GetComponent<Shop>();
                    if (shop.gameObject.activeInHierarchy)
                        shop.SettingItemList();
                }
            }
        }

        //무료 RP 광고
        if (pData.rpCooltime > 0)
        {
            pData.rpCooltime -= elapsed;
            if (pData.rpCooltime < 0)
                pData.rpCooltime = 0;
        }

        //PVP 대기
        if (bSearchingPlayer && searchTime > 0 && current_scene == CurrentScene.Main)
        {
            searchTime -= Time.unscaledDeltaTime;
            if (searchTime <= 0)
            {
                searchTime = 0;
                if (UIManager.uiManager != null && UIManager.uiManager.PVPPopup.activeInHierarchy)
                    UIManager.uiManager.PVPPopup.GetComponent<PVP_Popup>().CancelPVP();
                else if (EZ_PhotonNetwork.ez_network != null)
                    EZ_PhotonNetwork.ez_network.MatchCanceled();
            }
        }

        // 뒤로 가기 : 로비에서 종료 팝업을 연다.
        if (bLobby && Input.GetKeyDown(KeyCode.Escape))
            OpenUI(UIManager.uiManager.Exit_Popup);
    }

    /// <summary>
    /// Remaining time as hh:mm:ss.
    /// </summary>
    static string TimeText(long ticks)
    {
        TimeSpan timeSpan = TimeSpan.FromTicks(ticks);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
    }

    /// <summary>
    /// A new shop list: four different offers of five cards each, an item of any type or, one
    /// time in four, an upgradable skill of an owned champion. The timer starts again.
    /// </summary>
    static void RefreshShopList()
    {
        for (int i = 0; i < pData.ShopList.Length; i++)
        {
            ShopItem offer = new ShopItem();
            pData.ShopList[i] = offer;
            do
            {
                if (UnityEngine.Random.Range(0, 4) == 0)
                {
                    offer.bSkill = true;
                    offer.type = pData.Champs[UnityEngine.Random.Range(0, pData.Champs.Count)].index;
                    offer.index = UnityEngine.Random.Range(0, 4);
                    offer.price = 100;
                }
                else
                {
                    int type = UnityEngine.Random.Range(0, Item_Data.Count);
                    ItemData item = Item_Data[type][UnityEngine.Random.Range(0, Item_Data[type].Count)];
                    offer.bSkill = false;
                    offer.type = item.type;
                    offer.index = item.index;
                    offer.price = 500 * (item.tier + 1);
                }
            }
            while ((offer.bSkill && !Skill_Data[offer.type][offer.index].available_upgrade) || SameShopItem(i));
        }

        pData.refreshShopList = ShopRefreshTime;
    }

    static bool SameShopItem(int n)
    {
        for (int i = 0; i < n; i++)
        {
            if (pData.ShopList[i].bSkill == pData.ShopList[n].bSkill && pData.ShopList[i].type == pData.ShopList[n].type
                && pData.ShopList[i].index == pData.ShopList[n].index)
                return true;
        }
        return false;
    }

    //================================================
    // pause, quit : notification
    //================================================
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerData.Save();
            SendBoxNotification();
        }
        else
        {
            timeAway = DateTime.UtcNow.Ticks - pData.savedTime;
            NotificationHelper.CancelAll();

            // Back from the share chooser: the share reward was given when it opened.
            if (bReserveShare)
            {
                bReserveShare = false;
                SoundManager.PlaySound(SFX, 20);
                sb.Remove(0, sb.Length);
                SetNoticeAlarm(sb.AppendFormat(Strings[25].text, 3).ToString());
                if (current_scene == CurrentScene.Main && UIManager.uiManager != null)
                    UIManager.uiManager.CheckGoods();
                PlayerData.Save();
            }
        }
    }

    void OnApplicationQuit()
    {
        PlayerData.Save();
        SendBoxNotification();
    }

    /// <summary>
    /// One notification, for the box that is ready first, at its remaining time.
    /// </summary>
    void SendBoxNotification()
    {
        if (!bNotify)
            return;

        int box = -1;
        for (int i = 0; i < pData.boxSlot.Length; i++)
        {
            if (pData.boxSlot[i].bEmpty || pData.boxSlot[i].remainTime <= 0)
                continue;
            if (box < 0 || pData.boxSlot[i].remainTime < pData.boxSlot[box].remainTime)
                box = i;
        }

        if (box < 0)
            return;

        int tier = pData.boxSlot[box].tier;
        NotificationHelper.SendWithAppIcon(TimeSpan.FromTicks(pData.boxSlot[box].remainTime), BoxName[tier].text, Strings[16].text, Color.white, NotificationIcon.Bell);
    }

    //================================================
    // strings
    //================================================
    public static void LoadStrings()
    {
        Strings = StringData.Load("Strings", Language);
        ChampName = StringData.Load("ChampName", Language);
        BoxName = StringData.Load("BoxName", Language);
        SkillName = StringData.Load("SkillName", Language);
        RecommendGame = StringData.Load("RecommendGame", Language);
        RecommendDescript = StringData.Load("RecommendDescript", Language);
    }

    //================================================
    // popups
    //================================================
    public static void OpenUI(GameObject popup)
    {
        popup.SetActive(true);
        // The last opened popup is at the end of the list.
        loadedObject.Remove(popup);
        loadedObject.Add(popup);
    }

    public static void ClosePopup(GameObject popup)
    {
        popup.SetActive(false);
        loadedObject.Remove(popup);
    }

    public static void CloseAllPopup()
    {
        for (int i = loadedObject.Count - 1; i >= 0; i--)
            loadedObject[i].SetActive(false);
        loadedObject.Clear();
    }

    /// <summary>
    /// Forgets the pooled objects and open popups of the scene just left; the scene load destroyed
    /// them.
    /// </summary>
    public static void ListClear()
    {
        NoticeAlarm_Pool.Clear();
        DamageLabel_Pool.Clear();
        loadedObject.Clear();
    }

    //================================================
    // notice, damage label
    //================================================
    public static void SetNoticeAlarm(string text)
    {
        // Notices and damage labels go under the UI camera, as the HP bars do.
        GameObject notice = ObjectPool.UI_Pool(NoticeAlarm_Pool, NoticeAlarm_Prefab, UICamera.mainCamera.transform);

        // Switched off first, so that a reused notice starts its tweens again.
        notice.SetActive(false);
        notice.transform.localPosition = Vector3.zero;
        notice.GetComponent<NoticeAlarm>().txt_notice.text = text;
        notice.SetActive(true);
    }

    /// <summary>
    /// A floating number at a world position: damage (red, purple when magical, white when true
    /// damage, bigger when critical) or a heal (green).
    /// </summary>
    public static void ShowDamageLabel(int value, bool bCritical, bool bHeal, bool bMagicDamage, bool bTrueDamage, Vector3 position)
    {
        GameObject label = ObjectPool.UI_Pool(DamageLabel_Pool, DamageLabel_Prefab, UICamera.mainCamera.transform);

        // DamageLabel reads its flags in OnEnable, so they are set while it is off.
        label.SetActive(false);
        DamageLabel dl = label.GetComponent<DamageLabel>();
        dl.Status = value;
        dl.bCritical = bCritical;
        dl.bHeal = bHeal;
        dl.bMagicDamage = bMagicDamage;
        dl.bTrueDamage = bTrueDamage;
        dl.bGold = false;
        // In a Friend match the second player faces the top of the screen, so labels there are
        // turned for them.
        if (GameEngine.mode == GameEngine.GameMode.Friend && position.y > 0)
            dl.Type = 1;
        else
            dl.Type = 0;
        label.transform.position = position;
        label.SetActive(true);
    }

    //================================================
    // tier
    //================================================
    public static int CheckMyTier(int rating)
    {
        int tier = 0;
        for (int i = 0; i < TierRating.Length; i++)
        {
            if (rating >= TierRating[i])
                tier = i;
        }
        return tier;
    }

    /// <summary>
    /// Sets the tier icon ("tier_0" unranked to "tier_8" challenger) and, when given, the tier name
    /// and the promotion text (with "Ranked Game" in front for a PvP tier).
    /// </summary>
    public static void CheckTier(int rating, UISprite img_tier, UILabel txt_tier = null, UILabel txt_tierUp = null, bool bPVP = false)
    {
        int tier = CheckMyTier(rating);
        string tierName = Strings[40 + tier].text;

        if (img_tier != null)
            img_tier.spriteName = "tier_" + tier;

        if (txt_tier != null)
            txt_tier.text = tierName;

        if (txt_tierUp != null)
        {
            if (bPVP)
                txt_tierUp.text = Strings[118].text + "\n" + tierName + " " + Strings[49].text;
            else
                txt_tierUp.text = tierName + " " + Strings[49].text;
        }
    }

    //================================================
    // champions
    //================================================
    /// <summary>
    /// MyChampion as it fights, from MySelectedChampion: level, skill levels and equipped items.
    /// </summary>
    public static void SetMyChampion()
    {
        Champion c = new Champion();
        c.index = MySelectedChampion.index;
        c.skin = 0;
        c.level = MySelectedChampion.level;
        c.rating = pData.ai_rating;
        c.skillLevel = new int[4];
        for (int i = 0; i < c.skillLevel.Length; i++)
            c.skillLevel[i] = MySelectedChampion.skill_levels[i];

        c.equip = new ItemData[6];
        for (int i = 0; i < c.equip.Length; i++)
            c.equip[i] = EquipData(MySelectedChampion.equip[i], true);

        c.CheckChampionStat();
        MyChampion = c;
    }

    /// <summary>
    /// The AI opponent for a rating: level, item count and level and skill levels all grow with
    /// the rating, and so does the tier of the items (0 below 1300, 1 below 1600, then 2). Items
    /// follow the champion: attack items for Ezreal and Lucian, magic items for LeBlanc and Kennen,
    /// then armour and one pair of boots.
    /// </summary>
    public static Champion SetAI(int index, int rating)
    {
        int step = Mathf.Max(0, rating - 1000);

        Champion c = new Champion();
        c.index = index;
        c.skin = 0;
        c.rating = rating;
        c.level = Mathf.Clamp(step / 100, 1, 30);

        c.skillLevel = new int[4];
        for (int i = 0; i < c.skillLevel.Length; i++)
        {
            if (Skill_Data[index][i].available_upgrade)
                c.skillLevel[i] = Mathf.Clamp(1 + step / 200, 1, 10);
            else
                c.skillLevel[i] = 1;
        }

        int itemCount = Mathf.Clamp(step / 100, 0, 6);
        int itemLevel = Mathf.Clamp(1 + step / 200, 1, 30);
        int itemTier = Mathf.Clamp(step / 300, 0, 2);
        int mainType = (index == 0 || index == 2) ? (int)ItemType.Attack : (int)ItemType.MagicAttack;
        int[] order = { mainType, (int)ItemType.Defence, (int)ItemType.Support, mainType, (int)ItemType.Defence, mainType };

        c.equip = new ItemData[6];
        for (int i = 0; i < c.equip.Length; i++)
        {
            Item item = new Item();
            if (i < itemCount)
            {
                int type = order[i];
                for (int tries = 0; tries < 40; tries++)
                {
                    int n = UnityEngine.Random.Range(0, Item_Data[type].Count);
                    // 신발은 하나만 (Support 0 ~ 5). Higher tiers come in as the rating grows;
                    // after 20 tries any lower tier will do.
                    int tier = Item_Data[type][n].tier;
                    if ((type == (int)ItemType.Support && n > 5) || HasItem(c.equip, type, n) || tier > itemTier
                        || (tier < itemTier && tries < 20))
                        continue;
                    item.type = type;
                    item.index = n;
                    item.level = itemLevel;
                    break;
                }
            }
            c.equip[i] = EquipData(item, false);
        }

        c.CheckChampionStat();
        return c;
    }

    /// <summary>
    /// EnemyChampion from the figures a PvP opponent sent.
    /// </summary>
    public static void SetEnemyChampData(int champ, int skin, int level, int[] items_type, int[] items_index, int[] items_levels, int[] skills_levels)
    {
        Champion c = new Champion();
        c.index = champ;
        c.skin = skin;
        c.level = level;
        c.rating = 0;
        c.skillLevel = new int[4];
        for (int i = 0; i < c.skillLevel.Length && i < skills_levels.Length; i++)
            c.skillLevel[i] = skills_levels[i];

        c.equip = new ItemData[6];
        for (int i = 0; i < c.equip.Length; i++)
        {
            Item item = new Item();
            if (i < items_index.Length && items_index[i] != 999)
            {
                item.type = items_type[i];
                item.index = items_index[i];
                item.level = items_levels[i];
            }
            c.equip[i] = EquipData(item, false);
        }

        c.CheckChampionStat();
        EnemyChampion = c;
    }

    static bool HasItem(ItemData[] equip, int type, int index)
    {
        for (int i = 0; i < equip.Length; i++)
        {
            if (equip[i] != null && equip[i].index != 999 && equip[i].type == type && equip[i].index == index)
                return true;
        }
        return false;
    }

    //================================================
    // items
    //================================================
    /// <summary>
    /// The data row of an owned item (its level is the owned level), or null for an empty slot.
    /// </summary>
    public static ItemData PickItemData(Item item)
    {
        if (item.index == 999)
            return null;
        return Item_Data[item.type][item.index];
    }

    /// <summary>
    /// A champion's worn item. An empty slot is a blank ItemData (index 999, level 0). Owned items
    /// are the data rows themselves; another player's items are copies at their own level, so the
    /// rows keep the owned levels.
    /// </summary>
    static ItemData EquipData(Item item, bool bOwned)
    {
        if (item.index == 999)
            return new ItemData();

        ItemData data = Item_Data[item.type][item.index];
        if (bOwned)
            return data;

        ItemData copy = data.Copy();
        copy.level = item.level;
        return copy;
    }

    /// <summary>
    /// The box a rewarded ad gives: the lobby's box panel, free of charge.
    /// </summary>
    public static void OpenBox(int tier)
    {
        GetItemPanel panel = UIManager.uiManager.GetItem_Panel.GetComponent<GetItemPanel>();
        panel.bAD = true;
        panel.bShop = false;
        panel.boxTier = tier;
        OpenUI(UIManager.uiManager.GetItem_Panel);
    }

    /// <summary>
    /// The stats an item adds, one "name +value" a line, in the order of the stat names
    /// (Strings 65 to 77); fractions are shown in percent.
    /// </summary>
    public static string CheckItemStat_String(ItemData item)
    {
        StringBuilder text = new StringBuilder();
        AddStat(text, 65, item.ad, false);
        AddStat(text, 66, item.ap, false);
        AddStat(text, 67, item.hp, false);
        AddStat(text, 68, item.ad_defence, false);
        AddStat(text, 69, item.ap_defence, false);
        AddStat(text, 70, item.speed, false);
        AddStat(text, 71, item.crit / 100f, true);
        AddStat(text, 72, item.crit_d, true);
        AddStat(text, 73, item.cooltime, true);
        AddStat(text, 74, item.lifesteal, true);
        AddStat(text, 75, item.ad_pierce, false);
        AddStat(text, 75, item.ad_pierce_percent, true);
        AddStat(text, 76, item.ap_pierce, false);
        AddStat(text, 76, item.ap_pierce_percent, true);
        AddStat(text, 77, item.tenacity, true);
        return text.ToString();
    }

    static void AddStat(StringBuilder text, int name, float value, bool bPercent)
    {
        if (value == 0)
            return;

        if (text.Length > 0)
            text.Append("\n");
        text.Append(Strings[name].text);
        text.Append(" +");
        if (bPercent)
            text.Append(Mathf.RoundToInt(value * 100)).Append("%");
        else
            text.Append(value);
    }

    /// <summary>
    /// The figure of the item's passive (special_stat, what Player reads for it): below 1 a
    /// share in percent, else a value.
    /// </summary>
    public static string CheckItemSpecialStat_String(ItemData item)
    {
        if (!item.special)
            return string.Empty;

        if (item.special_stat < 1)
            return item.name + " : " + Mathf.RoundToInt(item.special_stat * 100) + "%";
        return item.name + " : " + item.special_stat;
    }

    public static Item[] GetMyItemListInfo(int type)
    {
        switch (type)
        {
            case (int)ItemType.Attack:
                return pData.Items_AD;
            case (int)ItemType.MagicAttack:
                return pData.Items_AP;
            case (int)ItemType.Defence:
                return pData.Items_Armors;
            default:
                return pData.Items_Acc;
        }
    }

    /// <summary>
    /// Keeps the shown order of an item list: by type, then index. Item_Data[type][index] is looked
    /// up by position elsewhere, so that order must not change.
    /// </summary>
    public static void SortingItemList(List<ItemData> list)
    {
        list.Sort(delegate (ItemData a, ItemData b)
        {
            if (a.type != b.type)
                return a.type.CompareTo(b.type);
            return a.index.CompareTo(b.index);
        });
    }

    public static Vector2 DegreeToVector2(float degree)
    {
        float radian = degree * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }
}
