/*
 * One entry in a list of recommended games. Start fills the title, description and icon for index
 * from the localized tables. Setting then switches between the claim button and the play button
 * based on the player's saved flag. GetDownload opens the store page for the entry; on the first
 * press only, it also sets the flag, grants rp and shows a delayed notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecommendGame : MonoBehaviour
{
    public int index;
    public int rp;

    public UILabel txt_Title;
    public UILabel txt_Description;
    public UILabel txt_rp;
    public UISprite img_icon;
    public GameObject getRP;
    public GameObject goGame;

    public UIGrid grid;

    // Use this for initialization
    void Start()
    {
        txt_Title.text = Global.RecommendGame[index].text;
        txt_Description.text = Global.RecommendDescript[index].text;
        img_icon.spriteName = "Recommend_" + index;

        Setting();
    }

    public void Setting()
    {
        // rp is shown with a plus sign; for example, 3 becomes "+3".
        txt_rp.text = "+" + rp;

        if (Global.pData.RecommendGame[index])
        {
            getRP.SetActive(false);
            goGame.SetActive(true);
        }
        else
        {
            getRP.SetActive(true);
            goGame.SetActive(false);
        }
    }

    public void GetDownload()
    {
        // Only indexes 0 to 3 open a page; any other index goes straight to the reward check.
        switch (index)
        {
            case 0:
                Application.OpenURL("market://details?id=com.Brisavio.Coin");
                break;
            case 1:
                Application.OpenURL("market://details?id=com.brisavio.stellarfox");
                break;
            case 2:
                Application.OpenURL("market://details?id=com.zalmeren.lolrande");
                break;
            case 3:
                Application.OpenURL("market://details?id=com.Zalvovex.MasterOfGrab");
                break;
        }

        // The saved flag makes the reward one-time, so later presses only reopen the page and
        // redraw the buttons.
        if (!Global.pData.RecommendGame[index])
        {
            Global.pData.RecommendGame[index] = true;
            Global.pData.GetRP(rp);        
            StartCoroutine(GetReward());
        }

        Setting();
    }

    IEnumerator GetReward()
    {
        // The notice and sound come one second after the reward has already been granted.
        yield return new WaitForSeconds(1f);
        SoundManager.PlaySound(Global.SFX, 20);

        Global.sb.Remove(0, Global.sb.Length);
            // The localized format string receives rp as its first argument.
            Global.SetNoticeAlarm(Global.sb.AppendFormat(Global.Strings[25].text, rp).ToString());
    }
}
