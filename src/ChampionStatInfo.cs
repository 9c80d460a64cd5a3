/*
 * Fills a panel of labels from one Champion. CheckChampionStatus first has the champion recompute
 * its stats, then writes each value into its label, so the labels show current numbers only after
 * that call.
 */
using UnityEngine;

public class ChampionStatInfo : MonoBehaviour {
    public Champion champ;
    public UILabel txt_champ_ad;
    public UILabel txt_champ_ap;
    public UILabel txt_champ_ad_defence;
    public UILabel txt_champ_ap_defence;
    public UILabel txt_champ_hp;
    public UILabel txt_champ_speed;
    public UILabel txt_champ_crit;
    public UILabel txt_champ_cooltime;
    public UILabel txt_champ_lifesteal;
    public UILabel txt_champ_ap_pierce;
    public UILabel txt_champ_ad_pierce;

    public void CheckChampionStatus() {
        champ.CheckChampionStat();
        txt_champ_ad.text = champ.ad.ToString();
        txt_champ_ap.text = champ.ap.ToString();
        txt_champ_ad_defence.text = champ.ad_defence.ToString();
        txt_champ_ap_defence.text = champ.ap_defence.ToString();
        txt_champ_hp.text = champ.hp.ToString();
        // "N1" gives one decimal place with group separators, e.g. 1234.5 shows as "1,234.5" under
        // an English culture.
        txt_champ_speed.text = champ.speed.ToString("N1");
        txt_champ_crit.text = champ.crit + "%";
        // Cooldown and lifesteal are stored as fractions and shown as rounded whole percents:
        // 0.153 becomes 15.3, rounds to 15 and shows "15%".
        txt_champ_cooltime.text = (Mathf.RoundToInt(champ.cooltime * 100f)) + "%";
        txt_champ_lifesteal.text = (Mathf.RoundToInt(champ.lifesteal * 100f)) + "%";
        // Shows flat pierce and fractional pierce side by side: 10 and 0.25 give "10 | 25%".
        txt_champ_ap_pierce.text = (champ.ap_pierce + " | " + (champ.ap_pierce_percent * 100f))+ "%";
        txt_champ_ad_pierce.text = (champ.ad_pierce + " | " + (champ.ad_pierce_percent * 100f))+"%";
    }

}
