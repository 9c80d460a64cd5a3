using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One item's data (Global.Item_Data[type][index]): what it costs to equip, its tier, and the
/// stats it adds to a champion. type is a Global.ItemType value. special_stat is the figure of
/// the item's passive that Player reads (a damage, a ratio or a shield size). level is the owned
/// level, 0 while the item is not unlocked; cards and IP raise it up to 30.
/// </summary>
[System.Serializable]
public class ItemData
{
    public int type;
    /// <summary>
    /// 999 marks an empty equip slot, as in Item, so a blank ItemData never counts as item 0.
    /// </summary>
    public int index = 999;
    public string name;
    public int price;
    public int tier;
    public int level;

    public bool special;
    public float special_stat;

    public int hp;
    public int ad;
    public int ap;
    public float speed;
    public int ad_defence;
    public int ap_defence;
    public int crit;
    public float crit_d;
    public int ad_pierce;
    public int ap_pierce;
    public float ad_pierce_percent;
    public float ap_pierce_percent;
    public float lifesteal;
    public float cooltime;
    public float tenacity;

    /// <summary>
    /// This row's figures, for another player's item at its own level.
    /// </summary>
    public ItemData Copy()
    {
        return (ItemData)MemberwiseClone();
    }

    /// <summary>
    /// The owned copy of this item in the save.
    /// </summary>
    Item MyItem()
    {
        return Global.GetMyItemListInfo(type)[index];
    }

    //다음 레벨에 필요한 카드 수
    public int CheckNeedEXP()
    {
        // 2 cards unlock the item, then 2 more for each level: 4 for level 2, 60 for level 30.
        return (MyItem().level + 1) * 2;
    }

    //강화 비용
    public int SetUpgradePrice()
    {
        // 50 IP a level for tier 0 items, 100 for tier 1 and 150 for tier 2.
        return (MyItem().level + 1) * (tier + 1) * 50;
    }

    //강화
    public void Upgrade()
    {
        Item mine = MyItem();
        int needCards = CheckNeedEXP();
        int cost = SetUpgradePrice();

        mine.currentCard -= needCards;
        Global.pData.UseIP(cost);
        mine.level++;
        level = mine.level;

        SoundManager.PlaySound(Global.SFX, 40);
        PlayerData.Save();

        // The equipment panel: level-up effect, the list slots and the selected item's info.
        EquipmentUI equip_ui = EquipmentUI.equip_ui;
        if (equip_ui != null)
        {
            if (equip_ui.LevelUpEffect != null)
            {
                equip_ui.LevelUpEffect.SetActive(false);
                equip_ui.LevelUpEffect.SetActive(true);
            }
            for (int i = 0; i < equip_ui.listItem.Count; i++)
            {
                equip_ui.listItem[i].Setting();
            }
            equip_ui.SetSelectedItemInfo();
        }

        // A worn item changes the champion's slots and stats; then goods and alarms.
        if (UIManager.uiManager != null)
        {
            UIManager.uiManager.CheckChampionsEquipment();
            Global.SetMyChampion();
            UIManager.uiManager.c_info.champ = Global.MyChampion;
            UIManager.uiManager.c_info.CheckChampionStatus();
            UIManager.uiManager.CheckGoods();
            UIManager.uiManager.CheckAlarm();
            UIManager.uiManager.CheckItemGuide();
        }
    }

    /// <summary>
    /// Reads Resources/Data/Item.txt: type, index, name, price, tier, special, special_stat, then
    /// the stats in the order of the fields above (hp to tenacity). The result is indexed by
    /// type, then index.
    /// </summary>
    public static List<List<ItemData>> Load()
    {
        List<List<ItemData>> list = new List<List<ItemData>>();
        for (int i = 0; i < 4; i++)
            list.Add(new List<ItemData>());

        List<string[]> rows = StringData.ReadRows("Data/Item");
        CultureInfo inv = CultureInfo.InvariantCulture;

        for (int i = 0; i < rows.Count; i++)
        {
            string[] c = rows[i];
            ItemData item = new ItemData();
            item.type = int.Parse(c[0]);
            item.index = int.Parse(c[1]);
            item.name = c[2];
            item.price = int.Parse(c[3]);
            item.tier = int.Parse(c[4]);
            item.special = bool.Parse(c[5]);
            item.special_stat = float.Parse(c[6], inv);
            item.hp = int.Parse(c[7]);
            item.ad = int.Parse(c[8]);
            item.ap = int.Parse(c[9]);
            item.speed = float.Parse(c[10], inv);
            item.ad_defence = int.Parse(c[11]);
            item.ap_defence = int.Parse(c[12]);
            item.crit = int.Parse(c[13]);
            item.crit_d = float.Parse(c[14], inv);
            item.ad_pierce = int.Parse(c[15]);
            item.ap_pierce = int.Parse(c[16]);
            item.ad_pierce_percent = float.Parse(c[17], inv);
            item.ap_pierce_percent = float.Parse(c[18], inv);
            item.lifesteal = float.Parse(c[19], inv);
            item.cooltime = float.Parse(c[20], inv);
            item.tenacity = float.Parse(c[21], inv);
            item.level = 0;

            // Rows come in order of index within each type.
            list[item.type].Add(item);
        }

        return list;
    }
}
