/*
 * Draws a floating status bar for one Player: level and HP text, cumulative HP, shield and
 * spell-shield gauges, a trailing HP bar that catches up after damage, and a crowd-control
 * countdown that replaces the HP text for a while. HPStatus recomputes the gauges and, when this
 * client is the PVP master, sends the values to all clients. GetCrowdControll arms the countdown
 * that the CC_Timer coroutine, started in Start, runs each frame. FixedUpdate hides the bar from
 * opponents of an invisible player and keeps it offset from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class HP_Status : MonoBehaviour
{
    public Player p;
    public GameObject hp_bar_images;
    public UISprite HP_Gauge;
    public UISprite HP_Guage_Late;
    public UISprite Shield_Gauge;
    public UISprite AP_Shield_Gauge;

    public float cc_Origintime;
    public float cc_time;
    public string cc_state;
    public UISprite CC_TimerGuage;

    public UILabel txt_level;
    public UILabel txt_hp;

    bool bAnimation;
    // Start is called before the first frame update
    void Start()
    {
        if (!p.isCreature)
        {
            txt_level.text = p.C.level.ToString();
        }
        else
        {
            txt_level.text = p.nCreatureLevel.ToString();
        }
        txt_hp.text = p.CurrentHP.ToString();
        StartCoroutine(CC_Timer());
    }
    public void HPStatus(bool bRPC = false)
    {
        // 플레이어 hp 수치를 산출해낸다.
        txt_hp.text = p.CurrentHP.ToString();

        // Each fill is cumulative over this total. For example, HP 60 of 100 with shields 20 and
        // 30 gives Max 150, fills 0.4, 0.533 and 0.733.
        float Max = p.MaxHP + p.nBasicShield_Current + p.nSpell_Shield_Current; // AP 방어막이 있을 때도 포함
        // hp 게이지
        HP_Gauge.fillAmount = p.CurrentHP / Max;
        Shield_Gauge.fillAmount = HP_Gauge.fillAmount + (p.nBasicShield_Current / Max);
        AP_Shield_Gauge.fillAmount = Shield_Gauge.fillAmount + (p.nSpell_Shield_Current / Max);

        if (HP_Gauge.fillAmount != HP_Guage_Late.fillAmount)
        {
            // StartCoroutine on an inactive object is not possible in Unity, so the trailing bar
            // stays unchanged until the next update; the HP is still sent below.
            if(gameObject.activeInHierarchy)
            {
                StartCoroutine(HP_GuageAnimation());
            }
        }

        // With bRPC true, before the game starts, or for an illusion, only the local display
        // updates.
        if (!bRPC && GameEngine.engine.bGameStart && !p.bIllusion)
        {
            int index = 0;
            index = p.Player_Index;
            if (p.isCreature)
            {
                // A creature reports under index 2, but its RPC still goes through its owner's
                // Player_Index view.
                index = 2;
            }
            if (GameEngine.mode == GameEngine.GameMode.PVP && PhotonNetwork.IsMasterClient)
            {
                // Buffered via the server, so every client, including the sender and players who
                // join later, receives the values in the same order.
                GameEngine.engine.player_network[p.Player_Index].RPC("SendHP", RpcTarget.AllBufferedViaServer, index, p.CurrentHP, p.MaxHP, p.nBasicShield_Current, p.nSpell_Shield_Current);
            }
        }
    }

    public void GetCrowdControll(float time, string state)
    {
        cc_state = state;
        cc_Origintime = time;
        cc_time = time;
    }

    IEnumerator CC_Timer()
    {
        while (true)
        {
            // A zero duration leaves cc_time at 0, so this branch and its division never run. For
            // example, 2 seconds with "Stun" shows the gauge at 0.5 after 1 second, then restores
            // the HP text.
            if (cc_time > 0)
            {
                if (!CC_TimerGuage.gameObject.activeInHierarchy)
                {
                    CC_TimerGuage.gameObject.SetActive(true);
                }
                txt_hp.text = cc_state;
                cc_time -= Time.deltaTime;
                CC_TimerGuage.fillAmount = cc_time / cc_Origintime;
                if (cc_time <= 0)
                {
                    txt_hp.text = p.CurrentHP.ToString();
                    if (CC_TimerGuage.gameObject.activeInHierarchy)
                    {
                        CC_TimerGuage.gameObject.SetActive(false);
                    }
                }
            }
            yield return null;
        }
    }

    IEnumerator HP_GuageAnimation()
    {
        // The flag keeps one animation running; later calls while it runs do nothing, but the loop
        // reads the current HP fill each frame. The bar closes about 5·deltaTime of the gap per
        // frame and snaps when within 0.02; when HP rose, the loop is skipped and it snaps after
        // 0.2 seconds.
        if (!bAnimation)
        {
            bAnimation = true;
            yield return new WaitForSeconds(0.2f);
            while (HP_Guage_Late.fillAmount > HP_Gauge.fillAmount + 0.02f)
            {
                HP_Guage_Late.fillAmount = Mathf.Lerp(HP_Guage_Late.fillAmount, HP_Gauge.fillAmount, 5 * Time.deltaTime);
                yield return null;
            }
            HP_Guage_Late.fillAmount = HP_Gauge.fillAmount;
            bAnimation = false;
        }
    }

    private void FixedUpdate()
    {
        if (p != null)
        {
            // An invisible player's bar hides only from the other PVP client; in other modes, or
            // for the local player, its active state is left as it was.
            if (p.bInvisible)
            {
                if (GameEngine.mode == GameEngine.GameMode.PVP)
                {
                    if (!GameEngine.engine.player_network[p.Player_Index].IsMine)
                    {
                        
                        hp_bar_images.SetActive(!p.bInvisible);
                    }
                }
            }
            else
            {
                hp_bar_images.SetActive(p.gameObject.activeInHierarchy);
            }
        }
        Move(3.0f);
    }

    void Move(float y)
    {
        switch (GameEngine.mode)
        {
            case GameEngine.GameMode.Solo:
            case GameEngine.GameMode.PVP:
                transform.position = new Vector3(p.transform.position.x, p.transform.position.y + y, 0.0f);
                break;
            case GameEngine.GameMode.Friend:
                if (p.Player_Index == 0)
                {
                    transform.position = new Vector3(p.transform.position.x, p.transform.position.y + y, 0.0f);
                    transform.localScale = Vector3.one;
                }
                else
                {
                    transform.position = new Vector3(p.transform.position.x, p.transform.position.y - y, 0.0f);
                    // The second Friend-mode player's bar sits below and is flipped on both axes,
                    // a 180-degree turn in the plane.
                    transform.localScale = new Vector3(-1, -1, 1);
                }
                break;
        }
    }
}
