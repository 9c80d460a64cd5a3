using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// One offer of the item shop (PlayerData.ShopList), five cards a purchase. bSkill offers skill
/// cards: type is then the champion and index the skill; otherwise type is the item type and
/// index the item. Global draws the offers.
/// </summary>
[Serializable]
public class ShopItem
{
    public bool bSkill;
    public int type;
    public int index;
    public int price;
    public bool bSoldout;
}

/// <summary>
/// The player's save (Global.pData): goods, champions, ratings, box slots, the item shop, owned
/// items and one-time rewards. Save and Load keep it as JSON in PlayerData.json under
/// Application.persistentDataPath; SaveCloud and LoadFromCloud send the same text through
/// Global.gpgs. Timers (remainTime, refreshShopList, rpCooltime) are TimeSpan ticks counted
/// down by Global, also for the real time since savedTime.
/// </summary>
[Serializable]
public class PlayerData
{
    /// <summary>
    /// One reward box slot of the lobby (one per RewardBox).
    /// </summary>
    [Serializable]
    public class BoxSlot
    {
        public bool bEmpty = true;
        public int tier;
        public long remainTime;
    }

    const string fileName = "PlayerData.json";

    public int ip;
    public int rp;

    public List<ChampionInfo> Champs = new List<ChampionInfo>();
    public int selected_champ;

    //다음 AI 상대
    public Champion AI;

    public int ai_rating;
    public int ai_rating_prev;
    public int ai_win;
    public int ai_lose;
    public int ai_winningstreak;

    public int pvp_rating;
    public int pvp_rating_prev;
    public int pvp_win;
    public int pvp_lose;
    public int pvp_winningstreak;
    public int pvp_tier;
    public int pvp_key;

    public BoxSlot[] boxSlot = new BoxSlot[4];

    public ShopItem[] ShopList = new ShopItem[4];
    public long refreshShopList;

    public long rpCooltime;

    //마지막 저장 시각 (UTC ticks)
    public long savedTime;

    public Item[] Items_AD;
    public Item[] Items_AP;
    public Item[] Items_Armors;
    public Item[] Items_Acc;

    public bool[] RecommendGame = new bool[4];
    public bool shareEvent;

    /// <summary>
    /// Wait of a reward box by tier 0 to 5: 15 minutes, 1, 3, 6, 8 and 12 hours.
    /// </summary>
    static readonly long[] boxWait =
    {
        TimeSpan.FromMinutes(15).Ticks,
        TimeSpan.FromHours(1).Ticks,
        TimeSpan.FromHours(3).Ticks,
        TimeSpan.FromHours(6).Ticks,
        TimeSpan.FromHours(8).Ticks,
        TimeSpan.FromHours(12).Ticks
    };

    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    #region 재화
    public void GetIP(int amount)
    {
        ip += amount;
        ShowGoods();
    }

    public void UseIP(int amount)
    {
        ip -= amount;
        ShowGoods();
    }

    public void GetRP(int amount)
    {
        rp += amount;
        ShowGoods();
    }

    //로비의 재화 표시 갱신
    void ShowGoods()
    {
        if (Global.current_scene == Global.CurrentScene.Main && UIManager.uiManager != null)
            UIManager.uiManager.CheckGoods();
    }
    #endregion

    #region 챔피언
    public ChampionInfo GetMySelectedChampion(int index)
    {
        for (int i = 0; i < Champs.Count; i++)
        {
            if (Champs[i].index == index)
                return Champs[i];
        }
        return null;
    }

    public bool CheckOwnChampion(int index)
    {
        return GetMySelectedChampion(index) != null;
    }
    #endregion

    #region 보상 상자
    public bool CheckEmptyBox()
    {
        for (int i = 0; i < boxSlot.Length; i++)
        {
            if (boxSlot[i].bEmpty)
                return true;
        }
        return false;
    }

    //첫 번째 빈 슬롯에 상자 넣기
    public void PlaceBox(int tier)
    {
        for (int i = 0; i < boxSlot.Length; i++)
        {
            if (boxSlot[i].bEmpty)
            {
                boxSlot[i].bEmpty = false;
                boxSlot[i].tier = tier;
                boxSlot[i].remainTime = boxWait[tier];
                return;
            }
        }
    }
    #endregion

    #region 저장, 불러오기
    static string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    //로컬 저장
    public static void Save()
    {
        Global.pData.savedTime = DateTime.UtcNow.Ticks;
        File.WriteAllText(SavePath(), ToJson(Global.pData));
    }

    //로컬 불러오기, 없으면 새로 시작
    public static PlayerData Load()
    {
        string path = SavePath();
        if (File.Exists(path))
            return FromJson(File.ReadAllText(path));

        return NewSave();
    }

    //클라우드 저장
    public static void SaveCloud()
    {
        Save();
        Global.gpgs.SaveToCloud(ToJson(Global.pData));
    }

    //클라우드 불러오기
    public static void LoadFromCloud()
    {
        Global.gpgs.LoadFromCloud(OnCloudLoaded);
    }

    /// <summary>
    /// The cloud text replaces the save, is stored locally and the restart popup asks to reload
    /// the game (UIManager.ReloadGame) so that every scene starts from it.
    /// </summary>
    static void OnCloudLoaded(string data)
    {
        UIManager.uiManager.Loading.SetActive(false);

        // A cloud slot never written reads as empty.
        if (string.IsNullOrEmpty(data))
        {
            Global.SetNoticeAlarm(Global.Strings[28].text);
            return;
        }

        // The cloud text is stored as it is, so the restart counts the time since it was written.
        Global.pData = FromJson(data);
        File.WriteAllText(SavePath(), data);
        Global.OpenUI(UIManager.uiManager.Popup_LoadRestart);
    }

    static string ToJson(PlayerData data)
    {
        return JsonSerializer.Serialize(data, jsonOptions);
    }

    static PlayerData FromJson(string json)
    {
        PlayerData data = JsonSerializer.Deserialize<PlayerData>(json, jsonOptions);
        data.Repair();
        return data;
    }

    /// <summary>
    /// A new player: Ezreal, 5000 IP, 5 PvP keys, rating 1000, the starter items Long Sword and
    /// Boots of Speed unlocked, and a wooden chest ready to open.
    /// </summary>
    static PlayerData NewSave()
    {
        PlayerData data = new PlayerData();
        data.savedTime = DateTime.UtcNow.Ticks;
        data.ip = 5000;
        data.rp = 0;

        data.Champs.Add(new ChampionInfo(0));
        data.selected_champ = 0;

        data.ai_rating = 1000;
        data.ai_rating_prev = 1000;
        data.pvp_rating = 1000;
        data.pvp_rating_prev = 1000;
        data.pvp_key = 5;

        data.Items_AD = NewItems(0);
        data.Items_AP = NewItems(1);
        data.Items_Armors = NewItems(2);
        data.Items_Acc = NewItems(3);
        for (int i = 0; i < data.boxSlot.Length; i++)
            data.boxSlot[i] = new BoxSlot();

        data.Items_AD[0].level = 1;
        data.Items_Acc[0].level = 1;
        data.boxSlot[0].bEmpty = false;
        data.boxSlot[0].tier = 0;
        data.boxSlot[0].remainTime = 0;

        data.SyncItemLevels();

        return data;
    }

    /// <summary>
    /// A read save's equip slots are its owned Items again (the JSON holds copies).
    /// </summary>
    void Repair()
    {
        for (int c = 0; c < Champs.Count; c++)
        {
            Item[] equip = Champs[c].equip;
            for (int i = 0; i < equip.Length; i++)
            {
                if (equip[i].index != 999)
                    equip[i] = GetItemList(equip[i].type)[equip[i].index];
            }
        }

        SyncItemLevels();
    }

    //아이템 종류마다 하나씩, 잠긴 상태(레벨 0)
    static Item[] NewItems(int type)
    {
        Item[] items = new Item[Global.Item_Data[type].Count];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new Item();
            items[i].type = type;
            items[i].index = i;
        }
        return items;
    }

    Item[] GetItemList(int type)
    {
        switch (type)
        {
            case 0:
                return Items_AD;
            case 1:
                return Items_AP;
            case 2:
                return Items_Armors;
            case 3:
                return Items_Acc;
        }
        return null;
    }

    /// <summary>
    /// The item lists show ItemData.level, so the data rows take the owned levels.
    /// </summary>
    void SyncItemLevels()
    {
        for (int t = 0; t < Global.Item_Data.Count; t++)
        {
            Item[] owned = GetItemList(t);
            for (int i = 0; i < Global.Item_Data[t].Count; i++)
                Global.Item_Data[t][i].level = owned[i].level;
        }
    }
    #endregion
}
