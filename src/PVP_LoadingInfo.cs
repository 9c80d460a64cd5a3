/*
 * Fills one player card on the match loading screen from the assigned Champion each time the
 * object is enabled: the side label and its color, portrait, level, rating tier and equipped item
 * slots.
 */
using UnityEngine;

public class PVP_LoadingInfo : MonoBehaviour
{
    public Champion c;

    public GameObject Info;
    public UISprite img_portrait;
    public UISprite img_tier;
    public UISprite[] img_items;
    public UISprite img_ping;

    public UILabel txt_level;
    public UILabel txt_champ;
    public UILabel[] txt_itemLevel;
    public UILabel txt_ping;

    public bool isMe;

    private void OnEnable()
    {
        Setting();
    }

    void Setting()
    {
        // isMe picks the own-side label in green; otherwise the card gets the opponent label in
        // red. Both come from the localized string table.
        if(isMe)
        {
            txt_champ.color = Color.green;
            txt_champ.text = Global.Strings[14].text;
        }
        else
        {
            txt_champ.color = Color.red;
            txt_champ.text = Global.Strings[13].text;
        }
        img_portrait.spriteName = "portrait_" + c.index;
        txt_level.text = "Lv." + c.level;
        // The tier always comes from the local player's own pvp_rating, not from c, whatever isMe
        // is.
        Global.CheckTier(Global.pData.pvp_rating, img_tier, null, null, true);

        // Each slot is first hidden and cleared, then shown only if that equipment's level is
        // above zero. c.equip and txt_itemLevel must have at least as many entries as img_items.
        for (int i = 0; i < img_items.Length; i++)
        {
            img_items[i].gameObject.SetActive(false);
            txt_itemLevel[i].text = string.Empty;

            if(c.equip[i].level > 0)
            {
                img_items[i].gameObject.SetActive(true);
                img_items[i].spriteName = c.equip[i].type + "_" + c.equip[i].index;
                txt_itemLevel[i].text = c.equip[i].level.ToString();
            }
        }
    }
}
