/*
 * Fills a champion summary panel from champ and rating each time it is enabled, and offers buttons
 * that jump to main-menu tabs. OnEnable sets the title by isMine, then the portrait, name, level,
 * MMR text and tier icon. It fills one icon and level per skill slot and per item slot, and
 * finally assigns info.champ before calling CheckChampionStatus.
 */
using UnityEngine;

public class BattlePanel_Status : MonoBehaviour {

    public bool isMine;

    public Champion champ;
    public ChampionStatInfo info;
    public int rating;

    public UILabel 		  txt_Title;
    public UISprite       portrait;
    public UILabel        txt_Name;
    public UILabel        txt_Level;
    public UISprite 	  img_tier;
    public UISprite[]     img_skills;
    public UISprite[]     img_items;
    public UILabel[]      skills_level;
    public UILabel[]      items_level;

    public UILabel txt_Rating;

    void OnEnable()
    {
        if (txt_Title != null)
        {
            if (isMine) txt_Title.text = Global.Strings[14].text;
            else txt_Title.text = Global.Strings[13].text;
        }

        info.champ = champ;
        portrait.spriteName = "portrait_" + champ.index;
        txt_Name.text = Global.ChampName[champ.index].text;
        txt_Level.text = "Lv." + champ.level;

        if (txt_Rating != null) { txt_Rating.text = "MMR " + rating; }
        Global.CheckTier(rating, img_tier);

        // Both loops run over the UI arrays, so champ.skillLevel, champ.equip and the level label
        // arrays need at least as many entries as img_skills and img_items.
        for (int i = 0; i < img_skills.Length; i++)
        {
            img_skills[i].spriteName = "skill_" + champ.index + "_" + i;
            skills_level[i].text = champ.skillLevel[i].ToString();
        }
        for (int i = 0; i < img_items.Length; i++)
        {
            // A slot is shown only when its equip entry exists and has a non-empty name; its
            // sprite is type_index, so type A with index 3 gives A_3.
            if (champ.equip[i] != null)
            {
                if (champ.equip[i].name == string.Empty || champ.equip[i].name == null)
                {
                    img_items[i].gameObject.SetActive(false);
                }
                else
                {
                    img_items[i].gameObject.SetActive(true);
                    img_items[i].spriteName = champ.equip[i].type + "_" + champ.equip[i].index;
                    items_level[i].text = champ.equip[i].level.ToString();
                }
            }
            else
            {
                img_items[i].gameObject.SetActive(false);
            }
        }

        info.CheckChampionStatus();
    }

    public void ItemNavigator()
    {
        // Both navigators act only in the Main scene, where ItemNavigator opens Tabs[1] and
        // SkillNavigator opens Tabs[2]; elsewhere a click does nothing.
        if (Global.current_scene == Global.CurrentScene.Main)
        {
            UIManager.uiManager.MainMenu(UIManager.uiManager.Tabs[1]);
        }
    }
    public void SkillNavigator()
    {
        if (Global.current_scene == Global.CurrentScene.Main)
        {
            UIManager.uiManager.MainMenu(UIManager.uiManager.Tabs[2]);
        }
    }
}
