/*
 * Runs one match scene. Start reads the static mode. In Solo and Friend modes it builds both
 * players and a creature at once. In PVP it spawns only the local champion over Photon, and the
 * WaitPlayer coroutine polls each frame until the other side's view is known. Setting bGameStart
 * turns on the countdown in FixedUpdate, which forces a loss when time runs out. GameResult is
 * public and not called within this class; it takes the winning slot, updates ratings and streaks
 * in Global.pData, computes rewards through GetReward and SettingBox, and animates experience. The
 * end-panel buttons (TempExit, NextLevel, Exit_Talzu) then charge any deferred penalty, bank
 * rewards through Reward_Get and leave the scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Photon.Realtime;
using Photon.Pun;

public class GameEngine : MonoBehaviour
{

    public enum GameMode
    {
        Solo,
        Friend,
        PVP
    }

    
    /// <summary>
    /// Static, so the value chosen before this scene loads is still in place when Start reads it.
    /// </summary>
    public static GameMode mode;
    /// <summary>
    /// Start sets this to the live instance so other scripts can reach it, and each scene load
    /// overwrites it.
    /// </summary>
    public static GameEngine engine;
    /// <summary>
    /// Start sets these bounds to -18 and 18; nothing in this class reads them.
    /// </summary>
    public static float maxScreenSize, minScreenSize;

    public UIButton[] Player_1_Skills;
    public UIButton[] Player_2_Skills;
    public UILabel[] Player_1_SkillCooltime, Player_2_SkillCooltime;
    public Creatures Creature;
    /// <summary>
    /// Static array indexed by slot. Slot 0 is the bottom player (y -6.5, layer 9) and slot 1 the
    /// top player (y 6.5, layer 10). Because it is static it outlives the scene, so Start clears it
    /// before rebuilding.
    /// </summary>
    public static Player[] Players;
    public UIJoystick[] Joysticks;
    public GameObject[] Player_UI;
    public Transform[] Player_Aim;
    /// <summary>
    /// bGameStart turns on the timer in FixedUpdate and ends the WaitPlayer polling loop.
    /// GameResult clears it and sets bGameOver.
    /// </summary>
    public bool bGameStart, bGameOver, bPause;

    //================================================
    //end panel
    //================================================
    public GameObject Win_Panel, Lose_Panel, Reward_Panel, booking_Ad;
    public UILabel txt_boxName;
    public UISprite img_Box;
    public UILabel txt_ChampName, txt_ChampLevel, txt_ChampEXP;
    public UISprite img_EXPGuage;
    public UISprite img_portrait;
    public GameObject AI_BattlePanel;
    public BattlePanel_Status[] AI_Battle_Status;
    /// <summary>
    /// Indexed by slot like Players. In PVP the local side fills its own entry, and WaitPlayer
    /// waits for the opposite entry to become non-null. GameResult checks IsMine on the winner's
    /// entry to decide whether this device won.
    /// </summary>
    public PhotonView[] player_network = new PhotonView[2];
    public PhotonView[] leblanc_illusion = new PhotonView[2];
    string _myParticipantId;

    //rewards
    public int reward_ip, reward_boxTier;
    public UIGrid reward_grid;
    public UILabel txt_ip;
    public GameObject box_Reward, box_NotReward;

    //notice
    public UIGrid notice_grid;
    public GameObject[] notice;
    public UILabel[] txt_notice;
    public UILabel txt_fullBox, txt_noSlot;

    //buttuns
    public GameObject btn_Continue, btn_Next, btn_Upgrade, btn_Exit_Win, btn_Exit_Lose, Exit_Popup, Popup_Pause;
    /// <summary>
    /// When set, GameResult skips granting experience and the EXP animation; this class never sets
    /// it.
    /// </summary>
    public bool bContinued;

    //my champion enemy champ 0,1
    public int Enemy_ChampIndex, Enemy_SkinIndex, Enemy_Level;
    public int[] Enemy_SkillsLevel;
    public int[] Enemy_ItemTypes;
    public int[] Enemy_ItemIndex;
    public int[] Enemy_ItemLevels;
    

    //strings
    public UILabel txt_continue, txt_next, txt_recall_1, txt_recall_2, txt_rewards, txt_tips, txt_Exit, txt_Exit_Yes, txt_Exit_No, txt_Timer;

    // PVP loading panel
    public GameObject pvp_loadPanel;
    public PVP_LoadingInfo[] load_info;

    //match limit time
    public long limitTime;

    //fps label
    public UILabel txt_fps;
    bool pvp_start;
    /// <summary>
    /// Rating penalty recorded on a Solo loss in GameResult and charged later by TempExit. It stays
    /// 0 after a win, so TempExit then charges nothing.
    /// </summary>
    int minus;

    // Use this for initialization
    void Start()
    {
        if (Global.bMute)
        {
            this.GetComponent<AudioSource>().enabled = false;
        }
        
        PlayerData.Save();
        Ads.HideBanner();
        Global.ListClear();
        Global.current_scene = Global.CurrentScene.Game;

        engine = this;
        minScreenSize = -18;
        maxScreenSize = 18;

        // Players is static and can still hold the previous match's objects after a scene reload,
        // so it is dropped before new ones are made.
        if (Players != null)
        {
            Players = null;
        }

        if (mode == GameMode.PVP)
        {
            // Entering a PVP match spends one pvp_key.
            Global.pData.pvp_key--;
            Ads.nShowInterval = 0;
            // Audio stays off during the loading panel; WaitPlayer turns it back on after the
            // opponent is bound, unless muted.
            this.GetComponent<AudioSource>().enabled = false;

            // Loading slot 0 always shows the master's champion and slot 1 the other client's.
            // This matches the Players slot each side spawns into, so both devices show the same
            // order.
            if (PhotonNetwork.IsMasterClient)
            {
                load_info[0].c = Global.MyChampion;
                load_info[0].isMe = true;
                load_info[1].c = Global.EnemyChampion;
                load_info[1].isMe = false;
            }
            else
            {
                load_info[0].c = Global.EnemyChampion;
                load_info[0].isMe = false;
                load_info[1].c = Global.MyChampion;
                load_info[1].isMe = true;
            }
            pvp_loadPanel.SetActive(true);
            StartCoroutine(WaitPlayer());

            // PVP has no continue or next match, so only the exit buttons remain, and they are
            // centred.
            btn_Continue.SetActive(false);
            btn_Next.SetActive(false);
            btn_Exit_Lose.transform.localPosition = Vector3.zero;
            btn_Exit_Win.transform.localPosition = Vector3.zero;
        }
        else
        {
            // Local modes need no handshake, so both players and the creature exist before the
            // first FixedUpdate and the timer starts at once.
            CreatePlayers();
            CreateCreatures();
            img_portrait.spriteName = "portrait_" + Players[0].C.index;
            bGameStart = true;
        }

        SetStrings();
        limitTime = 1800000000;

    }


    public void DisablePanel()
    {
        pvp_loadPanel.SetActive(false);
    }


    void FixedUpdate()
    {
        // Runs only while a match is live with time left. Because limitTime must be positive on
        // entry, the time-out result below fires only on the step that crosses zero.
        if (bGameStart && limitTime > 0)
        {
            TimeSpan timeSpan = TimeSpan.FromTicks(limitTime);
            // Shows the Minutes and Seconds components, e.g. 95 seconds left shows 01:35.
            txt_Timer.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

            if (GameMode.PVP == mode)
            {
                // PVP counts down in unscaled real time, whatever timeScale is. Seconds are
                // multiplied by 10,000,000 to get ticks.
                limitTime -= (long)(Time.unscaledDeltaTime * 10000000);
            }
            else
            {
                // Other modes divide by Time.timeScale, scaling each step back up by the same
                // factor Pause applies (0.001).
                limitTime -= (long)((Time.deltaTime / Time.timeScale) * 10000000);
            }
            

            // Below 300,000,000 ticks (30 seconds) the timer turns red, keeping its current alpha.
            if (limitTime < 300000000)
            {
                txt_Timer.color = new Color(1, 0, 0, txt_Timer.alpha);
            }
            else
            {
                txt_Timer.color = new Color(1, 1, 1, txt_Timer.alpha);
            }

            switch (mode)
            {
                case GameMode.Solo:
                    // In Solo, running out of time counts as a loss for the human in slot 0.
                    if (limitTime <= 0)
                    {
                        Players[0].CurrentHP = 0;
                        Players[0].CheckHP(false);
                    }
                    break;
                case GameMode.PVP:
                    if (limitTime <= 0)
                    {
                        // At time-out the lower HP fraction loses, and ties go to slot 0. For
                        // example, 50/100 against 30/60 is 0.5 each, so slot 1 is set to 0 HP.
                        // Friend mode has no case here, so it has no time-out result.
                        float player_hp = (float)Players[0].CurrentHP / (float)Players[0].MaxHP;
                        float enemy_hp = (float)Players[1].CurrentHP / (float)Players[1].MaxHP;
                        if (player_hp >= enemy_hp)
                        {
                            Players[1].CurrentHP = 0;
                            Players[1].CheckHP(false);
                        }
                        else
                        {
                            Players[0].CurrentHP = 0;
                            Players[0].CheckHP(false);
                        }
                    }
                    break;
            }
        }
    }


    void SetStrings()
    {
        // Fills labels from the shared Global.Strings table by fixed index; txt_recall_1 and
        // txt_recall_2 use the same entry.
        txt_continue.text = Global.Strings[98].text;
        txt_next.text = Global.Strings[97].text;
        txt_recall_1.text = Global.Strings[96].text;
        txt_recall_2.text = Global.Strings[96].text;
        txt_rewards.text = Global.Strings[94].text;
        txt_tips.text = Global.Strings[103].text;
        txt_Exit.text = Global.Strings[104].text;
        txt_Exit_Yes.text = Global.Strings[101].text;
        txt_Exit_No.text = Global.Strings[102].text;
        txt_fullBox.text = Global.Strings[109].text;
        txt_noSlot.text = Global.Strings[108].text;
    }

    //create players
    void CreatePlayers()
    {
        Players = new Player[2];
        GameObject pc = null, ec = null;
        Player_UI[0].SetActive(false);
        Player_UI[1].SetActive(false);

        switch (mode)
        {
            case GameMode.Solo:
                // Solo: the human champion comes from selected_champ, and the enemy from
                // Global.pData.AI, which GameResult and TempExit replace after each Solo result.
                pc = Instantiate(Global.Characters[Global.pData.selected_champ]);
                Players[0] = pc.GetComponent<Player>();
                // Rebuilds the scale from its own components, which leaves it unchanged.
                Players[0].transform.localScale = new Vector3(Players[0].transform.localScale.x, Players[0].transform.localScale.y, Players[0].transform.localScale.z);
                Players[0].gameObject.layer = 9; // player 1
                Players[0].joystick = Joysticks[0];
                Players[0].bAI = false;
                // Copying pData.AI into EnemyChampion means the shared assignment after the switch
                // gives slot 1 the AI's data.
                Global.EnemyChampion = Global.pData.AI;
                ec = Instantiate(Global.Characters[Global.EnemyChampion.index]);
                Players[1] = ec.GetComponent<Player>();
                // Slot 1 takes slot 0's scale, so both champions are the same size.
                Players[1].transform.localScale = new Vector3(Players[0].transform.localScale.x, Players[0].transform.localScale.y, Players[0].transform.localScale.z);
                Players[1].gameObject.layer = 10;            // player 2
                Players[1].bAI = true;
                Player_UI[0].SetActive(true);
                break;

            case GameMode.Friend:
                // Friend: both players are human, each on its own joystick, and both UI panels are
                // shown.
                pc = Global.Characters[Global.Friend_1_SelectChamp];
                Players[0] = Instantiate(pc).GetComponent<Player>();
                Players[0].transform.localScale = new Vector3(Players[0].transform.localScale.x, Players[0].transform.localScale.y, Players[0].transform.localScale.z);
                Players[0].gameObject.layer = 9; // player 1
                Players[0].joystick = Joysticks[0];
                Players[0].bAI = false;

                ec = Global.Characters[Global.Friend_2_SelectChamp];
                Players[1] = Instantiate(ec).GetComponent<Player>();
                // Slot 1's Y scale is negated, which flips the top player vertically.
                Players[1].transform.localScale = new Vector3(Players[0].transform.localScale.x, -Players[0].transform.localScale.y, Players[0].transform.localScale.z);
                Players[1].gameObject.layer = 10;            // player 2
                Players[1].joystick = Joysticks[1];
                Players[1].bAI = false;

                Player_UI[0].SetActive(true);
                Player_UI[1].SetActive(true);
                break;
        }

        // In both modes slot 0 takes MyChampion and slot 1 EnemyChampion, whichever prefab was
        // spawned.
        Players[0].C = Global.MyChampion;
        Players[1].C = Global.EnemyChampion;

        Players[0].transform.position = new Vector3(0, -6.5f, 0);
        Players[1].transform.position = new Vector3(0, 6.5f, 0);

        // The top player's spawn point is stored as ai_pos; this also happens in Friend mode,
        // where bAI is false.
        Players[1].ai_pos = Players[1].transform.position;

        // Each player holds the other as its enemy.
        Players[0].enemy = Players[1];
        Players[0].Player_Index = 0;

        Players[1].enemy = Players[0];
        Players[1].Player_Index = 1;

        Players[0].gameObject.SetActive(true);
        Players[1].gameObject.SetActive(true);
    }

    //waiting for PVP
    IEnumerator WaitPlayer()
    {
        Players = new Player[2];
        Player_UI[0].SetActive(false);
        Player_UI[1].SetActive(false);
        GameObject tempObj;
        Photon.Realtime.Player opponent = PhotonNetwork.PlayerListOthers[0];

        // All
        string prefabName = string.Empty;
        // The prefab name is the champion name plus the skin number counted from 1. For example,
        // index 2 with skin 0 loads "Lucian_1". An index outside 0–3 leaves the name empty.
        switch (Global.MyChampion.index)
        {
            case 0: prefabName = "Ezreal_" + (Global.MyChampion.skin + 1); break;
            case 1: prefabName = "Leblanc_" + (Global.MyChampion.skin + 1); break;
            case 2: prefabName = "Lucian_" + (Global.MyChampion.skin + 1); break;
            case 3: prefabName = "Kennen_" + (Global.MyChampion.skin + 1); break;
        }


        // Master : Player 1
        if (PhotonNetwork.IsMasterClient)
        {
            // Player1 - Master
            tempObj = PhotonNetwork.Instantiate(prefabName, new Vector3(0, -6.5f, 0), Quaternion.identity);
            // Spawned objects stay inactive until the handshake finishes; the end of WaitPlayer
            // activates them together.
            tempObj.SetActive(false);
            Players[0] = tempObj.GetComponent<Player>();
            Players[0].C = Global.MyChampion;
            Players[0].Player_Index = 0;
            Players[0].transform.localScale = new Vector3(Players[0].transform.localScale.x, Players[0].transform.localScale.y, Players[0].transform.localScale.z);
            Players[0].gameObject.layer = 9; // player 1
            Players[0].joystick = Joysticks[0];
            Players[0].bAI = false;
            player_network[0] = tempObj.GetComponent<PhotonView>();



            // The int overload of Random.Range excludes its maximum, so i is 0 and the switch
            // picks its only listed creature. CreateCreatures draws the same way.
            int i = UnityEngine.Random.Range(0,1);

            string creature = string.Empty;
            switch (i)
            {
                case 0: creature = "RockCrab"; break;
            }
            // On the PVP path only the master spawns the creature over the network. It sends the
            // creature's view ID to the other client once the opponent is bound.
            Creature = PhotonNetwork.Instantiate(creature, Vector3.zero, Quaternion.identity).GetComponent<Creatures>();
            Creature.gameObject.SetActive(false);
        }
        // Player 2
        else
        {
            tempObj = PhotonNetwork.Instantiate(prefabName, new Vector3(0, 6.5f, 0), Quaternion.identity);
            tempObj.SetActive(false);
            Players[1] = tempObj.GetComponent<Player>();
            Players[1].C = Global.MyChampion;
            Players[1].Player_Index = 1;
            Players[1].transform.localScale = new Vector3(Players[1].transform.localScale.x, Players[1].transform.localScale.y, Players[1].transform.localScale.z);
            // The local human always drives Joysticks[0]; the remote player in the other slot gets
            // Joysticks[1].
            Players[1].joystick = Joysticks[0];
            Players[1].bAI = false;
            // After storing its view, the non-master sends its ViewID to the other side through
            // the SendMyInfo RPC. The master sends its own ViewID only once its player_network[1]
            // is filled.
            player_network[1] = tempObj.GetComponent<PhotonView>();

            //이 함수를 send rpc 로 호출해 주면 된다.
            player_network[1].RPC("SendMyInfo", RpcTarget.Others, player_network[1].ViewID, false);
        }

        //PhotonNetwork > 챔피언 -> 동기화 변수 > 
        while (!bGameStart)
        {

            //게임 시작 하면 끝남.
            if (PhotonNetwork.IsMasterClient)
            {
                // On the master, a non-null player_network[1] means the opponent's view is known.
                // Both slots are then rebuilt from the views, and the remote slot gets the enemy
                // champion data.
                if (player_network[1] != null)
                {
                    Players[0] = player_network[0].gameObject.GetComponent<Player>();
                    Players[1] = player_network[1].gameObject.GetComponent<Player>();
                    Players[1].C = Global.EnemyChampion;
                    Players[1].enemy = Players[0];
                    Players[1].joystick = Joysticks[1];
                    Players[1].Player_Index = 1;
                    Players[1].bAI = false;
                    Players[0].enemy = Players[1];

                    // Only the local player's aim marker is shown: slot 0's on the master, slot
                    // 1's on the other client.
                    Player_Aim[0].gameObject.SetActive(true);
                    Player_Aim[1].gameObject.SetActive(false);
                    img_portrait.spriteName = "portrait_" + Players[0].C.index;

                    // Sends the creature's view ID and then the master's player view ID to the
                    // other client with SendMyInfo; the bool argument is true only for the
                    // creature.
                    Creature.GetComponent<PhotonView>().RPC("SendMyInfo", RpcTarget.Others, Creature.GetComponent<PhotonView>().ViewID, true);
                    //의사소통이 잘 되었다는 가정하에.........
                    player_network[0].RPC("SendMyInfo", RpcTarget.Others, player_network[0].ViewID, false);
                    // Setting bGameStart ends this loop at its next check and starts the countdown
                    // in FixedUpdate.
                    bGameStart = true;
                    Debug.Log("client come in");

                }
            }
            else
            {
                // The non-master mirrors the master branch. It waits for player_network[0], then
                // binds slot 0 as the remote enemy.
                if (player_network[0] != null)
                {
                    Players[0] = player_network[0].gameObject.GetComponent<Player>();
                    Players[1] = player_network[1].gameObject.GetComponent<Player>();
                    Players[0].C = Global.EnemyChampion;
                    Players[0].enemy = Players[1];
                    Players[0].joystick = Joysticks[1];
                    Players[0].Player_Index = 0;
                    Players[0].bAI = false;
                    Players[1].enemy = Players[0];

                    Player_Aim[0].gameObject.SetActive(false);
                    Player_Aim[1].gameObject.SetActive(true);
                    img_portrait.spriteName = "portrait_" + Players[1].C.index;
                    bGameStart = true;
                    Debug.Log("master come in");
                }
            }


            // Yields one frame between polls. There is no timeout, so the loop runs until the
            // other side's view appears.
            yield return null;
        }
        // Once both sides are bound, waits three real seconds, unaffected by timeScale, before
        // fading out the loading panel.
        yield return new WaitForSecondsRealtime(3.0f);
        pvp_loadPanel.GetComponent<TweenAlpha>().enabled = true;
        if (!Global.bMute)
        {
            this.GetComponent<AudioSource>().enabled = true;
        }
        // Layers are set here for both slots because the spawn branches set a layer only on the
        // master's slot 0.
        Players[0].gameObject.layer = 9;
        Players[1].gameObject.layer = 10;
        //for disabling HpBar
        Players[0].gameObject.SetActive(false);
        Players[1].gameObject.SetActive(false);
       
        Creature.gameObject.SetActive(false);
        Creature.gameObject.SetActive(true);
        Players[0].gameObject.SetActive(true);
        Players[1].gameObject.SetActive(true);
        Player_UI[0].SetActive(true);
    }

    //create creature
    void CreateCreatures()
    {
        // Picks index 0 of Global.Creatures (see the Random.Range note in WaitPlayer) and places
        // it at the centre at unit scale.
        int i = UnityEngine.Random.Range(0, 1);
        Creature = Instantiate(Global.Creatures[i]).GetComponent<Creatures>();
        Creature.transform.position = Vector3.zero;
        Creature.transform.localScale = Vector3.one;
        Creature.gameObject.SetActive(true);
    }

    /// <summary>
    /// crit is a percent chance. Range(0, 100) yields 0–99, so crit 25 succeeds on 25 of 100
    /// values, 0 or below never succeeds, and 100 or above always does.
    /// </summary>
    public static bool CalculateCritical(int crit)
    {
        int i = UnityEngine.Random.Range(0, 100);

        if (i < crit)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// winPlayer is a slot index into Players and player_network. Every result first stops the
    /// match, hides the level-up and streak notices, and stops coroutines on dead players.
    /// </summary>
    public void GameResult(int winPlayer)
    {
        // Open popups are closed and timeScale reset to 1 only when some are loaded, which undoes
        // a pause still open at the end.
        if (Global.loadedObject.Count > 0)
        {
            Global.CloseAllPopup();
            Time.timeScale = 1;
        }

        bGameStart = false;
        bGameOver = true;

        notice[0].SetActive(false);
        notice[1].SetActive(false);

        if (Players[0].bDead)
        {
            Players[0].StopAllCoroutines();
        }

        if (Players[1].bDead)
        {
            Players[1].StopAllCoroutines();
        }

        //PvP
        if (mode == GameMode.PVP)
        {
            // The disconnect is delayed three real seconds so the result screens can open first.
            StartCoroutine(Auto_EndLeave());
            notice[2].SetActive(false);
            //나와 매칭된 상대의 승패여부
            if (player_network[winPlayer].IsMine)
            {
                GetReward(true);
                minus = 0;
                // The rating gain is 10 plus the streak capped at 10, read before the increment:
                // streak 4 gives +14, streak 15 gives +20.
                int i = Global.pData.pvp_winningstreak;
                if (i > 10)
                {
                    i = 10;
                }
                Global.pData.pvp_rating += 10 + i;
                Global.pData.pvp_win++;
                Global.pData.pvp_winningstreak++;
                Global.sb.Remove(0, Global.sb.Length);
                txt_notice[1].text = Global.sb.AppendFormat(Global.Strings[54].text, Global.pData.pvp_winningstreak).ToString();
                SoundManager.PlaySound(Global.SFX, 62);
                Global.OpenUI(Win_Panel);
            }
            else
            {
                GetReward(false);
                // minus is recorded, but a PVP loss takes a flat 10 rating here; TempExit charges
                // minus only in Solo.
                minus = 10 + (int)(Global.pData.pvp_rating * 0.001f);
                Global.pData.pvp_rating -= 10;
                Global.pData.pvp_lose++;
                Global.pData.pvp_winningstreak = 0;
                SoundManager.PlaySound(Global.SFX, 63);
                Global.OpenUI(Lose_Panel);
            }

            if (!bContinued)
            {
                txt_ChampLevel.text = "Lv." + Global.MySelectedChampion.level;
                currentEXP = Global.MySelectedChampion.exp;
                currentMaxEXP = Global.MySelectedChampion.CheckNeedEXP();
                // PVP always grants 30 EXP. The old exp and requirement are captured before GetEXP
                // so the animation can run from the old value to the new one.
                Global.MySelectedChampion.GetEXP(30);
                txt_ChampName.text = Global.ChampName[Global.MySelectedChampion.index].text;
                StartCoroutine(AnimationGetExp());
            }

            Global.OpenUI(Reward_Panel);
            notice_grid.enabled = true;
        }
        //PvE
        else
        {
            // Farming mode shows an extra notice, and below it skips rating and streak changes.
            if (Global.bFarmingMode)
            {
                notice[2].SetActive(true);
                txt_notice[2].text = Global.Strings[116].text;
            }
            else
            {
                notice[2].SetActive(false);
            }

            //내가 이겼을 때
            if (winPlayer == 0)
            {
                GetReward(true);
                minus = 0;

                if (mode == GameMode.Solo)
                {
                    int i;
                    if (!Global.bFarmingMode)
                    {
                        i = Global.pData.ai_winningstreak;
                        if (i > 10)
                        {
                            i = 10;
                        }
                        Global.pData.ai_rating += 10 + i;
                        Global.pData.ai_win++;
                        Global.pData.ai_winningstreak++;
                        // The next AI opponent is rebuilt from a random index 0–3 and the player's
                        // updated rating.
                        i = UnityEngine.Random.Range(0, 4);
                        Global.pData.AI = Global.SetAI(i, Global.pData.ai_rating);
                    }
                    else
                    {
                        // Farming MMR is reset from level: level 5 gives 1500 plus -50 to 49, so
                        // 1450 to 1549. The next AI is then matched to it.
                        Global.MySelectedChampion.farming_mmr = 1000 + Global.MySelectedChampion.level * 100 + UnityEngine.Random.Range(-50, 50);
                        i = UnityEngine.Random.Range(0, 4);
                        Global.pData.AI = Global.SetAI(i, Global.MySelectedChampion.farming_mmr);
                    }

                    Global.sb.Remove(0, Global.sb.Length);
                    txt_notice[1].text = Global.sb.AppendFormat(Global.Strings[54].text, Global.pData.ai_winningstreak).ToString();
                    SoundManager.PlaySound(Global.SFX, 62);
                    
                    
                    // The streak notice appears only outside farming mode.
                    if (!Global.bFarmingMode)
                    {
                        notice[1].SetActive(true);
                    }
                    Global.OpenUI(Win_Panel);
                }
            }
            //내가 졌을 때
            else
            {
				GetReward(false);
				if (mode == GameMode.Solo)
				{
					// A Solo loss only records the penalty: 10 plus a thousandth of the rating, so
					// rating 1500 gives 11. TempExit charges it later.
					minus = 10 + (int)(Global.pData.ai_rating * 0.001f);
					SoundManager.PlaySound(Global.SFX, 63);
					Global.OpenUI(Lose_Panel);
				}
			}

			if (!bContinued)
			{
				txt_ChampLevel.text = "Lv." + Global.MySelectedChampion.level;
				currentEXP = Global.MySelectedChampion.exp;
				currentMaxEXP = Global.MySelectedChampion.CheckNeedEXP();
				// PvE EXP is 30 plus the number of levels the enemy is above the player, never
				// less. Enemy 7 against player 4 gives 33; an equal or lower enemy gives 30.
				int i = Players[1].C.level - Players[0].C.level;
				if (i <= 0)
				{
					i = 0;
				}
				Global.MySelectedChampion.GetEXP(30 + i);
				txt_ChampName.text = Global.ChampName[Global.MySelectedChampion.index].text;
				StartCoroutine(AnimationGetExp());
			}

			Global.OpenUI(Reward_Panel);
			notice_grid.enabled = true;

        }
    }

    /// <summary>
    /// Clears the matchmaking state and disconnects after a realtime delay, so it runs even while
    /// timeScale is low.
    /// </summary>
    private IEnumerator Auto_EndLeave()
    {
    
        yield return new WaitForSecondsRealtime(3.0f);
        Global.bSearchingPlayer = false;
        Global.EnemyChampion = null;
        PhotonNetwork.Disconnect();
    }

    float currentMaxEXP, currentEXP;
    public GameObject LevelUpEffect;
    IEnumerator AnimationGetExp()
    {
        // Starts the gauge at the pre-reward fraction and holds it for half a second before
        // animating.
        img_EXPGuage.fillAmount = currentEXP / currentMaxEXP;

        yield return new WaitForSeconds(0.5f);

        while (currentEXP != Global.MySelectedChampion.exp)
        {
            // On the same level, the value eases toward the new exp with Lerp each frame.
            if (currentEXP < Global.MySelectedChampion.exp)
            {
                currentEXP = Mathf.Lerp(currentEXP, Global.MySelectedChampion.exp, 1f * Time.deltaTime);
                
            }
            else if (currentEXP > Global.MySelectedChampion.exp)
            {
                // A current value above the stored exp means GetEXP wrapped into a new level. The
                // gauge first fills toward currentMaxEXP in 0.5 steps per frame. At the top it
                // plays the level-up effect, resets to 0, and then eases up to the new exp.
                if (img_EXPGuage.fillAmount < 1)
                {
                    currentEXP = Mathf.MoveTowards(currentEXP, currentMaxEXP, 0.5f);
                    if (currentEXP == currentMaxEXP)
                    {
                        SoundManager.PlaySound(Global.SFX, 40);
                        // Turning the effect off and then on restarts it, even if it is still
                        // showing from an earlier trigger.
                        LevelUpEffect.SetActive(false);
                        LevelUpEffect.SetActive(true);
                        txt_notice[0].text = Global.Strings[99].text;
                        notice[0].SetActive(true);
                        txt_ChampLevel.text = Global.MySelectedChampion.level.ToString();
                        currentEXP = 0;
                        notice_grid.enabled = true;
                    }
                }
            }
            // Fill is current over max each frame, e.g. 45 of 90 shows half.
            img_EXPGuage.fillAmount = currentEXP / currentMaxEXP;
            yield return null;
        }
    }

    //상자, 아이피 보상, 상자 empty 여부
    public void GetReward(bool win)
    {
        if (win)
        {
            int i = 0;

            // Solo pays 100 IP plus 5% of ai_rating, so rating 1200 gives 160. Each 10 points
            // above 1000 add one to i, so 1200 gives i = 20.
            if (mode == GameMode.Solo)
            {
                // 100 ~ 600점
                reward_ip = 100 + (int)(Global.pData.ai_rating * 0.05f);
                if (Global.pData.ai_rating > 1000)
                {
                    i = (Global.pData.ai_rating - 1000) / 10;
                }
            }
            else if (mode == GameMode.PVP)
            {
                // PVP pays 300 IP plus 15% of pvp_rating, so 1300 gives 495. Each 3 points above
                // 1000 add one to i, so 1300 gives i = 100.
                reward_ip = 300 + (int)(Global.pData.pvp_rating * 0.15f);
                if (Global.pData.pvp_rating > 1000)
                {
                    i = (Global.pData.pvp_rating - 1000) / 3;
                }
            }

            //상자를 받을 수 있을 때
            if (Global.pData.CheckEmptyBox())
            {
                box_Reward.SetActive(true);
                box_NotReward.SetActive(false);
                // j is drawn from 0–9999 and compared with cutoffs that rise with i: 10+i for tier
                // 4, 300+2i for tier 3, 1000+3i for tier 2 and 3000+4i for tier 1, otherwise tier
                // 0. With i = 20 the cutoffs are 30, 340, 1060 and 3080, so tier 4 has a 0.3%
                // chance.
                int j = UnityEngine.Random.Range(0, 10000);
                reward_boxTier = 0;
                //레벨 상향 포인트 증가
                if (j < 10 + i)
                {
                    reward_boxTier = 4;
                }
                else if (j >= (10 + i) && j < (300 + i * 2))
                {
                    reward_boxTier = 3;
                }
                else if (j >= (300 + i * 2) && j < (1000 + i * 3))
                {
                    reward_boxTier = 2;
                }
                else if (j >= (1000 + i * 3) && j < (3000 + i * 4))
                {
                    reward_boxTier = 1;
                }
            }
            else
            {
                // 999 marks no box because no slot is free. SettingBox then shows the generic
                // label, and Reward_Get skips placing a box.
                reward_boxTier = 999;
                box_Reward.SetActive(false);
                box_NotReward.SetActive(true);
            }
            SettingBox(reward_boxTier);
        }
        //졌을 때
        else
        {
                // A loss never gives a box and hides both box views, but still pays the same IP
                // formula as a win. In Friend mode reward_ip is left unchanged.
                reward_boxTier = 999;
                box_NotReward.SetActive(false);
                box_Reward.SetActive(false);
            if (mode == GameMode.Solo)
            {
                // 100 ~ 600점
                reward_ip = 100 + (int)(Global.pData.ai_rating * 0.05f);
            }
            else if (mode == GameMode.PVP)
            {
                reward_ip = 300 + (int)(Global.pData.pvp_rating * 0.15f);
            }
        }

        reward_grid.enabled = true;
        txt_ip.text = reward_ip.ToString();
    }

    public void SettingBox(int tier)
    {
        // Tiers 0–5 take their name from Global.BoxName, and any other value, such as 999, takes a
        // generic string. The sprite is always "box_" plus the tier, e.g. "box_999".
        switch (tier)
        {
            case 0: case 1: case 2: case 3: case 4: case 5:
                txt_boxName.text = Global.BoxName[tier].text;
                break;
            default:
                txt_boxName.text = Global.Strings[57].text;
                break;
        }
        img_Box.spriteName = "box_" + tier;

    }


    //reward ad
    public void ContinueGame()
    {
        Global.ads.ShowReward(3);

    }


    //reward ad
	public void BoxUpgrade()
    {
        Global.ads.ShowReward(2);
    }


    //Reward
    void Reward_Get()
    {
        // The empty-slot check runs again when the reward is claimed, so the box is dropped if no
        // slot is free then. IP is added and the data saved either way.
        if (reward_boxTier != 999 && Global.pData.CheckEmptyBox())
        {
            Global.pData.PlaceBox(reward_boxTier);
        }

        Global.pData.GetIP(reward_ip);
        PlayerData.Save();
    }

    public void PopupClose(GameObject popup)
    {
        Global.ClosePopup(popup);
    }

    public void OpenExitPopup()
    {
        Global.OpenUI(Exit_Popup);
    }

    /// <summary>
    /// Charges the Solo penalty deferred from GameResult, then banks rewards and returns to the
    /// main scene. PVP rating was already changed in GameResult.
    /// </summary>
    public void TempExit()
    {
        //현재 게임모드가 Solo일때, ai, 그리고 minus가 발생하고 
        switch (mode)
        {
            case GameMode.Solo:
                if (minus > 0)
                {
                    // Outside farming the penalty hits ai_rating, the loss count and the streak;
                    // in farming only farming_mmr drops. Both paths rebuild the next AI from the
                    // reduced value.
                    if (!Global.bFarmingMode)
                    {
                        Global.pData.ai_rating -= minus;
                        Global.pData.ai_lose++;
                        Global.pData.ai_winningstreak = 0;
                        int i = UnityEngine.Random.Range(0, 4);
                        Global.pData.AI = Global.SetAI(i, Global.pData.ai_rating);
                    }
                    else
                    {
                        Global.MySelectedChampion.farming_mmr -= minus;
                        int i = UnityEngine.Random.Range(0, 4);
                        Global.pData.AI = Global.SetAI(i, Global.MySelectedChampion.farming_mmr);
                    }
                }
                break;
        }

        Reward_Get();
        SceneManager.LoadScene("MainScene");
        Global.ads.ShowInter();
    }

    //승리 했을 때만
    public void NextLevel()
    {
        // The first press shows the next-opponent panel. A second press while it is open banks the
        // rewards and reloads this scene, whose Start builds the match against the new
        // Global.pData.AI.
        if (!AI_BattlePanel.activeInHierarchy)
        {
            AI_Battle_Status[0].champ = Global.pData.AI;
            AI_Battle_Status[0].rating = Global.pData.AI.rating;
            AI_Battle_Status[1].champ = Global.MyChampion;
            AI_Battle_Status[1].rating = Global.pData.ai_rating;
            Global.OpenUI(AI_BattlePanel);
        }
        else
        {
            Reward_Get();
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void Pause()
    {
        Global.OpenUI(Popup_Pause);
        bPause = true;
        // Time is slowed to 0.001 rather than 0; the Solo timer divides deltaTime by timeScale.
        Time.timeScale = 0.001f;
    }

    public void ClosePause()
    {
        Global.ClosePopup(Popup_Pause);
        bPause = false;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Leaves a running match. Solo outside farming charges the penalty at once; PVP takes a flat
    /// 10 rating and leaves the room. Reward_Get is not called, so no IP or box is given. Friend
    /// mode and farming mode just leave.
    /// </summary>
    public void Exit_Talzu()
    {
        switch (mode)
        {
            case GameMode.Solo:
                if (!Global.bFarmingMode)
                {
                    minus = 10 + (int)(Global.pData.ai_rating * 0.001f);
                    Global.pData.ai_rating -= minus;
                    Global.pData.ai_lose++;
                    Global.pData.ai_winningstreak = 0;
                }
                break;
            case GameMode.PVP:
                minus = 10 + (int)(Global.pData.pvp_rating * 0.001f);
                Global.pData.pvp_rating -= 10;
                Global.pData.pvp_lose++;
                Global.pData.pvp_winningstreak = 0;
                Global.bSearchingPlayer = false;
                Global.EnemyChampion = null;
                EZ_PhotonNetwork.ez_network.LeaveRoom();
                PhotonNetwork.Disconnect();
                break;

        }


        SceneManager.LoadScene("MainScene");
        Global.ads.ShowInter();
    }

    void checkFrame()
    {
        // The local starts at 0, so deltaTime ends equal to Time.deltaTime, and fps is its inverse
        // capped at 60, e.g. 0.02 s gives 50.0. Nothing in this class calls this method.
        float deltaTime = 0.0f;
        deltaTime += Time.deltaTime - deltaTime;
        float fps = 1.0f / deltaTime;
        if (fps > 60)
        {
            fps = 60;
        }

        txt_fps.text = "fps " + fps.ToString("F1");
    }
}
