using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A champion as it fights (Global.MyChampion, Global.EnemyChampion, PlayerData.AI), and also a
/// row of base stats (Global.Champion_Base, by index: 0 Ezreal, 1 LeBlanc, 2 Lucian, 3 Kennen).
/// crit is a percent chance; crit_d is the bonus of a critical hit (0.5 hits for 150%);
/// lifesteal, cooltime, tenacity and the *_percent pierces are fractions.
/// </summary>
[System.Serializable]
public class Champion
{
    public int index;
    public int skin;
    public int level;
    public int rating;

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

    public float range;
    public int price;

    /// <summary>
    /// The six worn items; index 999 is an empty slot.
    /// </summary>
    public ItemData[] equip = new ItemData[6];
    public int[] skillLevel = new int[4];
    public bool bEquipBoots;

    /// <summary>
    /// Base row × level growth, plus the worn items at their levels.
    /// </summary>
    public void CheckChampionStat()
    {
        Champion b = Global.Champion_Base[index];

        // Level growth as Player assumes it: 10% hp and ad a level, 5% defences a level.
        hp = (int)(b.hp * (1 + level * 0.1f));
        ad = (int)(b.ad * (1 + level * 0.1f));
        ap = b.ap;
        ad_defence = (int)(b.ad_defence * (1 + level * 0.05f));
        ap_defence = (int)(b.ap_defence * (1 + level * 0.05f));
        speed = b.speed;
        crit = b.crit;
        crit_d = b.crit_d;
        ad_pierce = b.ad_pierce;
        ap_pierce = b.ap_pierce;
        ad_pierce_percent = b.ad_pierce_percent;
        ap_pierce_percent = b.ap_pierce_percent;
        lifesteal = b.lifesteal;
        cooltime = b.cooltime;
        tenacity = b.tenacity;
        range = b.range;
        price = b.price;

        bEquipBoots = false;

        for (int i = 0; i < equip.Length; i++)
        {
            ItemData item = equip[i];
            if (item.index == 999)
                continue;

            // Flat stats grow 5% for each item level above 1 (twice the data at level 21);
            // speed, crit and the fractions stay as in the data.
            float grow = 1 + (item.level > 1 ? item.level - 1 : 0) * 0.05f;

            hp += (int)(item.hp * grow);
            ad += (int)(item.ad * grow);
            ap += (int)(item.ap * grow);
            speed += item.speed;
            ad_defence += (int)(item.ad_defence * grow);
            ap_defence += (int)(item.ap_defence * grow);
            crit += item.crit;
            crit_d += item.crit_d;
            ad_pierce += (int)(item.ad_pierce * grow);
            ap_pierce += (int)(item.ap_pierce * grow);
            ad_pierce_percent += item.ad_pierce_percent;
            ap_pierce_percent += item.ap_pierce_percent;
            lifesteal += item.lifesteal;
            cooltime += item.cooltime;
            tenacity += item.tenacity;

            // Support items 0 to 5 are boots, and only one pair can be worn.
            if (item.type == 3 && item.index <= 5)
                bEquipBoots = true;
        }

        // Cooldown reduction stops at 40%, crit at 100%, percent pierce at all of the defence.
        if (cooltime > 0.4f)
            cooltime = 0.4f;
        if (crit > 100)
            crit = 100;
        if (ad_pierce_percent > 1)
            ad_pierce_percent = 1;
        if (ap_pierce_percent > 1)
            ap_pierce_percent = 1;
    }

    /// <summary>
    /// Reads Resources/Data/Champion.txt: index, name, hp, ad, ap, speed, ad_defence, ap_defence,
    /// crit, crit_d, ad_pierce, ap_pierce, ad_pierce_percent, ap_pierce_percent, lifesteal,
    /// cooltime, tenacity, range, price. Level is 0 in a base row.
    /// </summary>
    public static List<Champion> LoadBase()
    {
        List<Champion> list = new List<Champion>();
        List<string[]> rows = StringData.ReadRows("Data/Champion");
        CultureInfo inv = CultureInfo.InvariantCulture;

        for (int i = 0; i < rows.Count; i++)
        {
            string[] c = rows[i];
            Champion ch = new Champion();
            ch.index = int.Parse(c[0]);
            ch.hp = int.Parse(c[2]);
            ch.ad = int.Parse(c[3]);
            ch.ap = int.Parse(c[4]);
            ch.speed = float.Parse(c[5], inv);
            ch.ad_defence = int.Parse(c[6]);
            ch.ap_defence = int.Parse(c[7]);
            ch.crit = int.Parse(c[8]);
            ch.crit_d = float.Parse(c[9], inv);
            ch.ad_pierce = int.Parse(c[10]);
            ch.ap_pierce = int.Parse(c[11]);
            ch.ad_pierce_percent = float.Parse(c[12], inv);
            ch.ap_pierce_percent = float.Parse(c[13], inv);
            ch.lifesteal = float.Parse(c[14], inv);
            ch.cooltime = float.Parse(c[15], inv);
            ch.tenacity = float.Parse(c[16], inv);
            ch.range = float.Parse(c[17], inv);
            ch.price = int.Parse(c[18]);

            // Rows come in order of index.
            list.Add(ch);
        }

        return list;
    }
}
