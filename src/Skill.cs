using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One skill of one champion (Global.Skill_Data[champion][skill], skill in Type order). A skill
/// deals damage + increase × skill level + ad × ad_add + ap × ap_add; the second_* figures are
/// its follow-up hit (LeBlanc's sigil pop and chain root). AttackType is a Global.DamageType
/// value as an int (0 physical, 1 magical), since Player.Damaged takes the type as an int.
/// </summary>
public class Skill
{
    public enum Type { Q, W, E, R }

    public int damage;
    public int increase;
    public float ad_add;
    public float ap_add;

    public int second_damage;
    public int second_increase;
    public float second_ad_add;
    public float second_ap_add;

    public float cooltime;
    public int AttackType;
    public bool available_upgrade;

    /// <summary>
    /// Reads Resources/Data/Skill.txt: champion, skill, damage, increase, ad_add, ap_add,
    /// second_damage, second_increase, second_ad_add, second_ap_add, cooltime, AttackType,
    /// available_upgrade.
    /// </summary>
    public static List<List<Skill>> Load()
    {
        List<List<Skill>> list = new List<List<Skill>>();
        List<string[]> rows = StringData.ReadRows("Data/Skill");
        CultureInfo inv = CultureInfo.InvariantCulture;

        for (int i = 0; i < rows.Count; i++)
        {
            string[] c = rows[i];
            int champion = int.Parse(c[0]);
            int index = int.Parse(c[1]);

            Skill s = new Skill();
            s.damage = int.Parse(c[2]);
            s.increase = int.Parse(c[3]);
            s.ad_add = float.Parse(c[4], inv);
            s.ap_add = float.Parse(c[5], inv);
            s.second_damage = int.Parse(c[6]);
            s.second_increase = int.Parse(c[7]);
            s.second_ad_add = float.Parse(c[8], inv);
            s.second_ap_add = float.Parse(c[9], inv);
            s.cooltime = float.Parse(c[10], inv);
            s.AttackType = int.Parse(c[11]);
            s.available_upgrade = bool.Parse(c[12]);

            // Rows come in order: skills 0 to 3 of champion 0, then of champion 1, ...
            if (index == 0)
                list.Add(new List<Skill>());
            list[champion].Add(s);
        }

        return list;
    }
}
