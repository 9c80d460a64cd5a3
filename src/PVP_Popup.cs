/*
 * Drives the ranked-match popup. It shows the player's rating, tier and win rate, and starts and
 * cancels the network search. While Global.bSearchingPlayer is set, it counts the search time up;
 * while the matching panel is open, it counts a ten-second accept window down. Accepting sets
 * bAccept, which freezes both timers in FixedUpdate until CancelPVP clears it. When the accept
 * window runs out, BreakMatching runs the same CancelPVP path as the cancel button.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVP_Popup : MonoBehaviour
{
    public UILabel txt_SearchingTimer;
    public long searchingTime;
    public GameObject btn_Search;
    public GameObject btn_Cancel;
    public UILabel txt_MMR;
    public UILabel txt_Tier;
    public UILabel txt_Winrate;
    public UISprite img_Tier;
    public UILabel txt_Search;
    public UILabel txt_Cancel;

    public UISprite LoadingBar;
    public float matchingTime;
    public bool bAccept;
    public UIButton btn_Accept;
    public UIButton btn_Decline;
    // Use this for initialization
    void Start()
    {
        int totalGames = Global.pData.pvp_win + Global.pData.pvp_lose;
        // Win rate in percent, guarded against zero games. For example, 7 wins and 3 losses give
        // 70.0, shown as "7W 3L(70.0%)".
        float winrate = totalGames > 0 ? ((float)Global.pData.pvp_win / (float)totalGames) * 100.0f : 0f;
        
        txt_Search.text = Global.Strings[132].text;
        txt_Cancel.text = Global.Strings[106].text;
        txt_MMR.text = "MMR " + Global.pData.pvp_rating.ToString();
        // Global.sb is a shared builder, so it is emptied before each use.
        Global.sb.Remove(0, Global.sb.Length);
        txt_Winrate.text = Global.sb.AppendFormat("{0}W {1}L({2}%)", Global.pData.pvp_win, Global.pData.pvp_lose, winrate.ToString("N1")).ToString();
        Global.CheckTier(Global.pData.pvp_rating, img_Tier, txt_Tier, null, false);
    }

    private void FixedUpdate()
    {
        // Once the match is accepted, neither the search clock nor the accept countdown advances.
        if (bAccept)
            return;
        //searching time
        if(Global.bSearchingPlayer)
        {
            if (!txt_SearchingTimer.gameObject.activeInHierarchy)
                txt_SearchingTimer.gameObject.SetActive(true);
            if (!btn_Cancel.activeInHierarchy)
                btn_Cancel.SetActive(true);

            // Dividing by timeScale turns the scaled frame delta back into real seconds, so time
            // scaling does not change the clock. Multiplying by 10,000,000 converts seconds to
            // TimeSpan ticks; for example, 0.02 s adds 200,000 ticks.
            searchingTime += (long)((Time.deltaTime / Time.timeScale) * 10000000.0f);
            System.TimeSpan timeSpan = System.TimeSpan.FromTicks(searchingTime);
            // Only minutes and seconds are shown, so the display wraps back to 00:00 after an
            // hour.
            txt_SearchingTimer.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            if (txt_SearchingTimer.gameObject.activeInHierarchy)
                txt_SearchingTimer.gameObject.SetActive(false);
        }

        //matching time
        if (UIManager.uiManager.MatchingPanel.activeInHierarchy)
        {
            // The bar reads matchingTime as seconds out of ten, so 5 seconds left gives a fill of
            // 0.5 and 0 empties it.
            matchingTime -= (Time.deltaTime / Time.timeScale);
            LoadingBar.fillAmount = matchingTime / 10f;

            // Running out of accept time is handled the same way as declining.
            if (matchingTime <= 0)
                BreakMatching();
        }
    }

    public void SearchingPVP()
    {
        SoundManager.PlaySound(Global.SFX, 64);

        // The cancel button is not shown here; FixedUpdate shows it once Global.bSearchingPlayer
        // turns true.
        btn_Search.SetActive(false);
        searchingTime = 0;
        txt_SearchingTimer.gameObject.SetActive(true);

        //매칭 시도
        EZ_PhotonNetwork.ez_network.MatchingRankGame(Global.pData.pvp_tier);
    }

    public void CancelPVP()
    {
        // Returns the popup to its idle state whether or not a match had already been found.
        EZ_PhotonNetwork.ez_network.MatchCanceled();
        bAccept = false;
        txt_SearchingTimer.gameObject.SetActive(false);
        btn_Search.SetActive(true);
        btn_Cancel.SetActive(false);

        //매칭이 되었다가 취소된 경우
        if (UIManager.uiManager.MatchingPanel.activeInHierarchy)
        {
            SoundManager.PlaySound(Global.SFX, 65);

            // A found match was on screen, so its panel is closed and the accept and decline
            // buttons that AcceptMatching dimmed are restored.
            Global.ClosePopup(UIManager.uiManager.MatchingPanel);
            btn_Accept.enabled = true;
            btn_Accept.GetComponent<UISprite>().alpha = 1;
            btn_Decline.enabled = true;
            btn_Decline.GetComponent<UISprite>().alpha = 1;
        }
        else
        {
            SoundManager.PlaySound(Global.SFX, 66);
        }
    }

    public void AcceptMatching()
    {
        SoundManager.PlaySound(Global.SFX, 64);

        // bAccept stays set until the search is canceled.
        bAccept = true;
        // Emptying the bar and dimming both buttons to half alpha lock in the choice until
        // CancelPVP restores them.
        LoadingBar.fillAmount = 0;
        btn_Accept.enabled = false;
        btn_Accept.GetComponent<UISprite>().alpha = 0.5f;
        btn_Decline.enabled = false;
        btn_Decline.GetComponent<UISprite>().alpha = 0.5f;
        EZ_PhotonNetwork.ez_network.AcceptJoinRoom();
    }

    public void BreakMatching()
    {
        // Expiry of the accept window reuses the full cancel path, including the sound and button
        // resets.
        CancelPVP();
    }
}
