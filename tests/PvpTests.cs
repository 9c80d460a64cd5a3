/*
 * Drives the PvP flow with a single Photon client: mode selection, key checks, ranked search,
 * friend rooms, the match prompt and a battle's network calls. Because no opponent ever joins, a
 * found match is made by calling UIManager.Matching_PVP and an opponent is wired up by hand.
 * Photon calls are printed with a [photon] prefix and collected through Play, so tests check which
 * calls ran and PhotonNetwork's state after them. Timeouts are forced by shortening
 * Global.global.searchTime or PVP_Popup.matchingTime and then waiting past the new value.
 */
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>PvP under the Photon stand-in: one client, so no opponent ever joins.</summary>
public class PvpTests
{
    /// <summary>
    /// Text of entry i of the game's string table, so notices are matched without copying their
    /// wording.
    /// </summary>
    static string S(int i) { return Global.Strings[i].text; }

    // The lobby with the PvP modes open (the key notice already seen).
    static void PvpModes()
    {
        Play.Boot();
        // Marks the key notice as seen so btn_PVP goes straight to the modes.
        Global.bOpenPVPNotice = true;
        Play.Run("press btn_OpenSelectMode", "press btn_PVP");
    }

    static string Search()
    {
        // Opens ranked PvP and starts a search; its printed output is returned for the [photon]
        // checks.
        return Play.Run("press PVP", "wait 0.1", "press btn_Search", "wait 0.1");
    }

    [Fact]
    public void PvpNeedsAKeyAndTellsOfKeysOnce()
    {
        Play.Boot();
        Global.bOpenPVPNotice = false;
        string shown = Play.Run("press btn_OpenSelectMode", "press btn_PVP", "show");
        // The notice text holds line breaks, which show prints as a backslash and n, so the
        // expected text is escaped to match.
        Assert.Contains("PVP_NoticePopup/txt_PVP_Notice: " + S(117).Replace("\n", "\\n"), shown);
        Assert.Contains("txt_key: 5 / 5", shown);
        // After Yes the notice counts as seen: closing and reopening PvP does not show it again.
        Play.Run("press btn_Yes", "press btn_ClosePVP", "press btn_PVP");
        Assert.False(UIManager.uiManager.PVP_NoticePopup.activeSelf);

        // With no keys, ranked and friend play are both refused before any Photon call, no popup
        // opens and the key count stays at zero.
        Global.pData.pvp_key = 0;
        shown = Play.Run("press PVP", "press Friend", "show");
        Assert.Contains("txt_notice: " + S(135), shown);
        Assert.DoesNotContain("[photon]", shown);
        Assert.False(UIManager.uiManager.PVPPopup.activeSelf);
        Assert.False(UIManager.uiManager.PVP_Friend_Room.activeSelf);
        Assert.Equal(0, Global.pData.pvp_key);

        // The champion list closes the PvP modes back to the lobby's rewards.
        Play.Run("press btn_OpenList");
        Assert.False(UIManager.uiManager.SelectObjects.activeSelf);
        Assert.True(UIManager.uiManager.RewardObjects.activeSelf);
        Assert.True(UIManager.uiManager.btn_OpenSelectMode.enabled);
    }

    [Fact]
    public void RankedSearchCreatesARoomAndWaitsUntilCanceled()
    {
        PvpModes();
        string said = Search();
        Assert.Contains("[photon] ConnectUsingSettings", said);
        Assert.Contains("[photon] JoinRandomRoom {} max 2: no open room", said);
        Assert.Contains("[photon] CreateRoom room-1", said);
        Assert.True(Global.bSearchingPlayer);
        // No room is open, so the client creates room-1 and waits there; the search allows 300
        // seconds.
        Assert.Equal(300f, Global.global.searchTime, 0);

        string shown = Play.Run("wait 2", "show");
        Assert.Contains("PVPPopup/txt_SearchingTimer: 00:02", shown);
        // Cancel leaves the room, disconnects and brings Search back; the five keys are untouched,
        // so a canceled search costs none.
        said = Play.Run("press btn_Cancel", "show");
        Assert.Contains("[photon] LeaveRoom room-1", said);
        Assert.Contains("[photon] Disconnect", said);
        Assert.Contains("txt_notice: " + S(37), said);
        Assert.False(PhotonNetwork.IsConnected);
        Assert.False(Global.bSearchingPlayer);
        Assert.True(Commands.Find("btn_Search").activeSelf);
        Assert.Equal(5, Global.pData.pvp_key);
    }

    [Fact]
    public void SearchThatOutlivesItsWaitIsCanceledWithThePopupOpenOrClosed()
    {
        PvpModes();
        Search();
        // The search time is cut to 0.1 s so the 0.2 s wait runs past it; the search then ends as
        // if canceled.
        Global.global.searchTime = 0.1f;
        Play.Run("wait 0.2");
        Assert.False(PhotonNetwork.IsConnected);
        Assert.True(Commands.Find("btn_Search").activeSelf);

        Search();
        // With the popup closed the room is still held, and the same timeout must still end the
        // search and disconnect.
        Play.Run("press btn_Close");                        // the popup closes, the search goes on
        Assert.NotNull(PhotonNetwork.CurrentRoom);
        Global.global.searchTime = 0.1f;
        Play.Run("wait 0.2");
        Assert.False(PhotonNetwork.IsConnected);
        Assert.False(Global.bSearchingPlayer);
    }

    [Fact]
    public void FriendRoomIsCreatedAndAJoinOfAnUnknownNameFailsWithTheButtonsBack()
    {
        PvpModes();
        // A join by an unknown number fails with notice 127 and puts the friend buttons back so
        // another try is possible.
        string said = Play.Run("press Friend", "wait 0.1", "call PVP_Friend JoinRoom 4242", "wait 0.1", "show");
        Assert.Contains("[photon] JoinRoom 4242: no such room", said);
        Assert.Contains("txt_notice: " + S(127), said);
        Assert.True(Commands.Find("friend_buttons").activeSelf);
        Assert.Contains("txt_State: " + S(122), said);

        // Create opens a room named with a four-digit number not starting with 0, shows it after
        // state text 123 and a line break, and hides the friend buttons while the room waits.
        said = Play.Run("press btn_Create", "wait 0.1", "show");
        string room = PhotonNetwork.CurrentRoom.Name;
        Assert.Matches("^[1-9][0-9]{3}$", room);
        Assert.Contains("[photon] CreateRoom " + room, said);
        Assert.False(Commands.Find("friend_buttons").activeSelf);
        Assert.Contains("txt_State: " + S(123) + "\\n" + room, said);

        said = Play.Run("press btn_Close");
        Assert.Contains("[photon] LeaveRoom " + room, said);
        Assert.False(PhotonNetwork.IsConnected);
        Assert.False(UIManager.uiManager.PVP_Friend_Room.activeSelf);
    }

    [Fact]
    public void FoundMatchIsDeclinedOrTimesOutOrIsAccepted()
    {
        PvpModes();
        Search();
        // Matching_PVP stands for a found opponent; Decline closes the match panel, disconnects
        // and gives back Search.
        Play.Run("call UIManager Matching_PVP", "wait 0.1", "press btn_Decline");
        Assert.False(UIManager.uiManager.MatchingPanel.activeSelf);
        Assert.False(PhotonNetwork.IsConnected);
        Assert.True(Commands.Find("btn_Search").activeSelf);

        Search();
        PVP_Popup popup = UIManager.uiManager.PVPPopup.GetComponent<PVP_Popup>();
        Play.Run("call UIManager Matching_PVP");
        // matchingTime is cut to 0.1 s after the panel opens, so the 0.2 s wait lets the prompt
        // expire unanswered, with the same result as Decline.
        popup.matchingTime = 0.1f;
        Play.Run("wait 0.2");
        Assert.False(UIManager.uiManager.MatchingPanel.activeSelf);
        Assert.False(PhotonNetwork.IsConnected);

        Search();
        // After Accept both buttons are disabled, so the later Decline does nothing and 11 seconds
        // of waiting leave the panel open; the champion's index and level are published as the
        // champ and level player properties.
        Play.Run("call UIManager Matching_PVP", "wait 0.1", "press btn_Accept", "wait 11", "press btn_Decline");
        Assert.True(popup.bAccept);
        Assert.False(popup.btn_Accept.enabled);
        Assert.False(popup.btn_Decline.enabled);
        Assert.True(UIManager.uiManager.MatchingPanel.activeSelf);   // no timeout after accepting
        Assert.Equal(Global.MySelectedChampion.index, PhotonNetwork.PlayerList[0].CustomProperties["champ"]);
        Assert.Equal(Global.MySelectedChampion.level, PhotonNetwork.PlayerList[0].CustomProperties["level"]);
    }

    [Fact]
    public void RpcReceiversRunWhenSentToAll()
    {
        Play.Boot();
        // Two presses of btn_AI start an AI match, which fills GameEngine.Players and places a
        // RockCrab in the scene.
        Play.Run("press btn_OpenSelectMode", "press btn_AI", "wait 0.1", "press btn_AI", "wait 0.2");
        Player me = GameEngine.Players[0], other = GameEngine.Players[1];
        PhotonView view = me.GetComponent<PhotonView>();
        // Tenacity is zeroed so the stun and root times checked below can match the values sent.
        me.C.tenacity = 0;
        // Active Q bullets are counted first, so the SendSkill call must add exactly one.
        int bullets = me.GetComponent<Ezreal>().Q_List.FindAll(b => b.activeSelf).Count;

        view.RPC("SendSkill", RpcTarget.All, 0, 0, new Vector2(0, 1), false, false, me.transform.position);
        view.RPC("Stun", RpcTarget.All, 0, 1.5f);
        view.RPC("Root", RpcTarget.All, 0, 2f);
        view.RPC("SendHP", RpcTarget.All, 1, 321, 900, 40, 50);
        view.RPC("ChargingItem", RpcTarget.All, 0, 0, 29);
        view.RPC("ChargingItem", RpcTarget.All, 0, 2, 14);
        // Creature is cleared so that the crab's SendMyInfo is what sets it again.
        GameEngine.engine.Creature = null;
        PhotonView crab = GameObject.Find("RockCrab(Clone)").GetComponent<PhotonView>();
        crab.RPC("SendMyInfo", RpcTarget.All, crab.ViewID, true);
        // The other player's SendMyInfo with false registers its PhotonView as player_network[0]
        // and copies its x position into pvp_pos_x.
        other.GetComponent<PhotonView>().RPC("SendMyInfo", RpcTarget.All, 0, false);

        Assert.Equal(bullets + 1, me.GetComponent<Ezreal>().Q_List.FindAll(b => b.activeSelf).Count);
        Assert.True(me.bStuned);
        Assert.Equal(1.5f, me.fStunTime, 3);
        Assert.True(me.bRooted);
        Assert.Equal(2f, me.fRootTime, 3);
        Assert.Equal(new[] { 321, 900, 40, 50 }, new[] { other.CurrentHP, other.MaxHP, other.nBasicShield_Current, other.nSpell_Shield_Current });
        Assert.All(me.Stattik_ReadyEffect, e => Assert.True(e.activeSelf));
        Assert.True(me.Deadman_Effect.activeSelf);
        Assert.Same(crab.GetComponent<Creatures>(), GameEngine.engine.Creature);
        Assert.Same(other.GetComponent<PhotonView>(), GameEngine.engine.player_network[0]);
        Assert.Equal(other.transform.position.x, other.pvp_pos_x);
    }

    [Fact]
    public void OpponentLeavingAfterTheAcceptSearchesAgainWithItsTimerAndTimeout()
    {
        PvpModes();
        Search();
        PVP_Popup popup = UIManager.uiManager.PVPPopup.GetComponent<PVP_Popup>();
        Play.Run("call UIManager Matching_PVP", "wait 0.1", "press btn_Accept");

        // The opponent leaving after the accept puts the client back to searching: the timer
        // restarts from zero, Cancel shows again, and a later match prompt still expires by
        // itself.
        EZ_PhotonNetwork.ez_network.OnPlayerLeftRoom(new Photon.Realtime.Player());
        string shown = Play.Run("wait 2", "show");
        Assert.Contains("PVPPopup/txt_SearchingTimer: 00:02", shown);
        Assert.True(popup.btn_Cancel.activeSelf);

        Play.Run("call UIManager Matching_PVP");
        popup.matchingTime = 0.1f;
        Play.Run("wait 0.2");
        Assert.False(UIManager.uiManager.MatchingPanel.activeSelf);
    }

    // The other phone's Leblanc arrives switched on, before WaitPlayer gives her data; the match
    // then switches her off and on as it starts.
    [Fact]
    public void AnOpponentLeblancGetsHerIllusionFromHerDataAndHerDeathEndsTheMatch()
    {
        Battle.Start();
        GameEngine engine = GameEngine.engine;
        GameEngine.mode = GameEngine.GameMode.PVP;
        engine.bGameStart = false;
        // The Leblanc object arrives active before the match has started, as from the other phone,
        // and then gets a frame to run.
        GameObject arrived = Object.Instantiate(Resources.Load<GameObject>("Leblanc_1"));
        arrived.SetActive(true);
        Play.Run("wait 0.1");

        Player me = Battle.Me, leblanc = arrived.GetComponent<Player>();
        Battle.Foe.gameObject.SetActive(false);
        GameEngine.Players[1] = leblanc;
        leblanc.C = Global.SetAI(1, 1000);
        leblanc.enemy = me;
        leblanc.Player_Index = 1;
        me.enemy = leblanc;
        engine.player_network[0] = me.GetComponent<PhotonView>();
        engine.player_network[1] = arrived.GetComponent<PhotonView>();
        engine.bGameStart = true;
        // Switching her off and on only after her data is in place is what must give her
        // MirrorPassive.
        arrived.SetActive(false);
        arrived.SetActive(true);
        Assert.NotNull(leblanc.GetComponent<Leblanc>().MirrorPassive);

        // Killing the opponent ends the match and opens the reward panel.
        Battle.Kill(leblanc);
        Assert.True(engine.bGameOver);
        Assert.True(Battle.Active("Reward_Panel"));
    }
}
