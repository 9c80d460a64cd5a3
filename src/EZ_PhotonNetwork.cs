/*
 * Handles two-player Photon matchmaking for ranked and friend games and brings both clients into
 * the game scene. A request method records which kind of game was asked for. If the client is
 * offline it connects instead, and OnConnectedToMaster then repeats the same request from the
 * stored flags and room name. Once two players share a room, the UI is told to show the match
 * prompt. Accepting publishes this player's champion data as player properties and waits for the
 * opponent's, after which the master client loads the shared scene. Leaving, cancelling and an
 * opponent leaving are also handled here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

public class EZ_PhotonNetwork : MonoBehaviourPunCallbacks {


	/// <summary>
	/// Set to the instance in Start; other classes reach the networking through it.
	/// </summary>
	public static EZ_PhotonNetwork ez_network;

	/// <summary>
	/// True for friend games. Together with bFriend_Join and roomname it lets OnConnectedToMaster
	/// repeat the request that started the connection.
	/// </summary>
	bool bFriend;
	bool bFriend_Join;
	string roomname;

	/// <summary>
	/// Handle of the coroutine started by AcceptJoinRoom, kept so MatchCanceled can stop it.
	/// </summary>
	Coroutine readyRoutine;

	public string gameVersion = "1";

	// Use this for initialization
	void Start () {
		ez_network = this;
		bFriend = false;
		bFriend_Join = false;
		// With this on, a scene the master client loads through PhotonNetwork.LoadLevel is loaded
		// by the other clients in the room too.
		PhotonNetwork.AutomaticallySyncScene = true;
	}

	public void MatchingRankGame(int tier)
	{
		bFriend = false;
		bFriend_Join = false;
		if (PhotonNetwork.IsConnected == true) {
			Debug.Log ("Matching Start");
			Debug.Log ("tier : " + tier);
			Debug.Log ("Room Count : " + PhotonNetwork.CountOfRooms);

			RoomOptions ro = new RoomOptions ();
			ro.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable ();
			Debug.Log (ro.CustomRoomProperties);

			ro.MaxPlayers = 2;

			// Asks for any open room that allows two players and whose properties match the empty
			// table. If none exists, OnJoinRandomFailed creates one.
			PhotonNetwork.JoinRandomRoom (ro.CustomRoomProperties, 2);
				
		} else {
			// When offline this connects first; OnConnectedToMaster then calls this method again
			// with the player's tier.
			CheckCCULimit ();
		}
	}

	public void CreateFriendGame(string room_name)
	{
		bFriend = true;
		bFriend_Join = false;
		roomname = room_name;
		if (PhotonNetwork.IsConnected == true) {
			RoomOptions ro = new RoomOptions ();
			ro.MaxPlayers = 2;
			PhotonNetwork.CreateRoom (room_name, ro);
		} else {
			CheckCCULimit ();
		}
	}

	public void JoinFriendGame(string room_name)
	{
		bFriend = true;
		bFriend_Join = true;
		roomname = room_name;
		if (PhotonNetwork.IsConnected == true) {
			PhotonNetwork.JoinRoom (room_name);
		} else {
			CheckCCULimit ();
		}
	}
		
	public void CheckCCULimit()
	{
		// Connects only while fewer than 600 players are counted. At 600 or more it shows again
		// whichever search or friend buttons are on screen and posts a notice.
		if (PhotonNetwork.CountOfPlayers < 600) {
			PhotonNetwork.GameVersion = this.gameVersion;
			PhotonNetwork.ConnectUsingSettings();
		} else {
			if (UIManager.uiManager.PVP_Friend_Room.activeInHierarchy) {
				UIManager.uiManager.PVP_Friend_Room.GetComponent<PVP_Friend> ().friend_buttons.SetActive (true);
			}
			if (UIManager.uiManager.PVPPopup.activeInHierarchy) {
				UIManager.uiManager.PVPPopup.GetComponent<PVP_Popup> ().btn_Search.SetActive (true);
			}
			SoundManager.PlaySound (Global.SFX, 6);
			Global.SetNoticeAlarm (Global.Strings [124].text);
		}
	}
		
	public override void OnConnectedToMaster ()
	{
		
		Debug.Log ("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN");
		// If a search is still flagged as running, the new master connection is dropped instead of
		// starting another match. Otherwise the pending friend or ranked request is repeated.
		if (Global.bSearchingPlayer == false) {
			if (bFriend) { 
				if (bFriend_Join) {
					JoinFriendGame (roomname);
				} else {
					CreateFriendGame (roomname);
				}
			} else {
				MatchingRankGame (Global.pData.pvp_tier);
			}
		} else {
			if (PhotonNetwork.IsConnected == true) {
				Global.bSearchingPlayer = false;
				Global.EnemyChampion = null;
				PhotonNetwork.Disconnect ();	
			}
		}
	}

	public void OnDisconnectedFromPhoton ()
	{
		
		Debug.LogWarning ("DemoAnimator/Launcher: OnDisconnectedFromPhoton() was called by PUN");
		SoundManager.PlaySound (Global.SFX, 6);
		Global.SetNoticeAlarm (Global.Strings [125].text);
	}

	public override void OnJoinedRoom ()
	{
		Debug.Log ("Room Joined!");
		// Marks the search as running and sets its time to 300; LeaveRoom clears the flag.
		Global.bSearchingPlayer = true;
		Global.@global.searchTime = 300;
		// Only the joining client reacts here. The master client sees the second player through
		// OnPlayerEnteredRoom, so each side shows the match prompt once.
		if (PhotonNetwork.IsMasterClient != true && PhotonNetwork.PlayerList.Length == 2) {
			Debug.Log ("Are you ready?");
			UIManager.uiManager.Matching_PVP ();
		}
	}	

	public override void OnCreateRoomFailed (short returnCode, string message)
	{
		SoundManager.PlaySound (Global.SFX, 6);
		Global.SetNoticeAlarm (Global.Strings [126].text);
		if (UIManager.uiManager.PVP_Friend_Room.activeInHierarchy) {
			UIManager.uiManager.PVP_Friend_Room.GetComponent<PVP_Friend> ().friend_buttons.SetActive (true);
		}
	}


	public override void OnJoinRoomFailed (short returnCode, string message)
	{
		Debug.Log ("DemoAnimator/Launcher:OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
		SoundManager.PlaySound (Global.SFX, 6);
		Global.SetNoticeAlarm (Global.Strings [127].text);
		if (UIManager.uiManager.PVP_Friend_Room.activeInHierarchy) {
			UIManager.uiManager.PVP_Friend_Room.GetComponent<PVP_Friend> ().friend_buttons.SetActive (true);
		}
	}

	public override void OnJoinRandomFailed (short returnCode, string message)
	{
		Debug.Log ("DemoAnimator/Launcher:OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");

		// Creates the room itself with a null name, so the server picks the name, and sets it for
		// two players. The next searching client's random join can land in it.
		RoomOptions ro = new RoomOptions ();
		ro.CleanupCacheOnLeave = false;
		Debug.Log (ro.CustomRoomProperties);
		ro.MaxPlayers = 2;
		PhotonNetwork.CreateRoom (null, ro,null,null);
	}


	public void AcceptJoinRoom()
	{
		// Publishes this player's data. The opponent's WaitngForReadyPlayer waits until these
		// properties arrive.
		PhotonNetwork.SetPlayerCustomProperties (PrepareNetworkData ());
		readyRoutine = StartCoroutine (WaitngForReadyPlayer ());
		Debug.Log ("Accept!");
		Debug.Log (PrepareNetworkData ());
	}

	public void MatchCanceled()
	{
		// Stopped first so that opponent data arriving later cannot start a level load after
		// cancelling.
		if (readyRoutine != null) {
			StopCoroutine (readyRoutine);
			readyRoutine = null;
		}
		// Checked before LeaveRoom because LeaveRoom sets the flag to false.
		if (Global.bSearchingPlayer == true) {
			Global.SetNoticeAlarm (Global.Strings [37].text);
		}
		if (PhotonNetwork.IsConnected == true) {
			LeaveRoom ();
			PhotonNetwork.Disconnect ();
		}
	}

	IEnumerator WaitngForReadyPlayer()
	{
		// The opponent is fixed when the coroutine starts. The loop checks once per frame until
		// any of their properties has arrived.
		Photon.Realtime.Player opp = PhotonNetwork.PlayerListOthers [0];

		while (opp.CustomProperties.Count == 0) 
		{
			yield return null;
		}


		Debug.Log (opp.CustomProperties);

		// Keys and counts must match PrepareNetworkData: six item slots and four skill levels, all
		// stored as ints. Otherwise the casts or lookups fail.
		int ChampNum = (int)opp.CustomProperties ["champ"];
		int skin =(int)opp.CustomProperties ["skin"];
		int level = (int)opp.CustomProperties ["level"]; 
		int[] items_type = new int[6]; 
		for (int i = 0; i < items_type.Length; i++) {
			items_type [i] = (int)opp.CustomProperties ["items_type_" + i];
		}
		int[] items_index = new int[6]; 
		for (int i = 0; i < items_index.Length; i++) {
			items_index [i] = (int)opp.CustomProperties ["items_index_" + i];
		}
		int[] items_levels = new int[6]; 
		for (int i = 0; i < items_levels.Length; i++) {
			items_levels [i] = (int)opp.CustomProperties ["items_levels_" + i];
		}
		int[] skills_levels = new int[4]; 
		for (int i = 0; i < skills_levels.Length; i++) {
			skills_levels [i] = (int)opp.CustomProperties ["skills_levels_" + i];
		}

		Global.SetEnemyChampData(ChampNum, skin, level, items_type, items_index, items_levels, skills_levels);

		LoadArena();
	}


	void LoadArena()
	{
		GameEngine.mode = GameEngine.GameMode.PVP;
		// Both clients set PVP mode, but only the master loads the level; automatic scene sync
		// brings the other client along.
		if (PhotonNetwork.IsMasterClient != true){
			Debug.LogError ("PhotonNetwork : Trying to Load a level but we are not the master Client");
		} else {
			Debug.Log ("This is Master Client");
			LoadLevel ();
		}
	}

	void LoadLevel()
	{
		StartCoroutine (WaitStartLevel ());
	}

	IEnumerator WaitStartLevel ()
	{
		// Waits one second before loading GameScene.
		yield return new WaitForSeconds (1f);
		PhotonNetwork.LoadLevel ("GameScene");
	}

	public void LeaveRoom()
	{
		Global.bSearchingPlayer = false;
		PhotonNetwork.LeaveRoom (true);
		PhotonNetwork.LeaveLobby ();
	}

	public override void OnPlayerEnteredRoom (Photon.Realtime.Player newPlayer)
	{
		if (PhotonNetwork.IsMasterClient == true && PhotonNetwork.PlayerList.Length == 2) {
			Debug.Log ("Are you ready?");
			UIManager.uiManager.Matching_PVP ();
		}
	}
		
	public override void OnPlayerLeftRoom (Photon.Realtime.Player otherPlayer)
	{
		// In the main menu the match is cancelled and a new ranked search begins. During a started
		// game the side that left has its HP set to zero: Players[0] when the leaver was master
		// client, Players[1] otherwise.
		if (Global.current_scene == Global.CurrentScene.Main) {
			Debug.Log ("Other Player left. Searching new game");
			UIManager.uiManager.PVPPopup.GetComponent<PVP_Popup> ().CancelPVP ();
			MatchingRankGame (Global.pData.pvp_tier);	
		} else if (Global.current_scene == Global.CurrentScene.Game && GameEngine.engine.bGameStart) {
			SoundManager.PlaySound (Global.SFX, 6);
			Global.SetNoticeAlarm (Global.Strings [128].text);
			if (otherPlayer.IsMasterClient) {
				GameEngine.Players [0].CurrentHP = 0;
				GameEngine.Players [0].CheckHP (false);
			} else {
				GameEngine.Players [1].CurrentHP = 0;
				GameEngine.Players [1].CheckHP (false);
			}
		}
	}

	public ExitGames.Client.Photon.Hashtable PrepareNetworkData()
	{
		// Flattens the selected champion into keyed entries. For each equip slot i it writes
		// items_type_i, items_index_i and items_levels_i, then skills_levels_i for each skill,
		// then the champion index, skin fixed at 0, and level. With six slots that gives eighteen
		// item keys.
		ExitGames.Client.Photon.Hashtable equip_data = new ExitGames.Client.Photon.Hashtable ();
		for (int i = 0; i < Global.MySelectedChampion.equip.Length; i++) {
			equip_data ["items_type_" + i] = Global.MySelectedChampion.equip[i].type;
		}
		for (int i = 0; i < Global.MySelectedChampion.equip.Length; i++) {
			equip_data ["items_index_" + i] = Global.MySelectedChampion.equip[i].index;
		}
		for (int i = 0; i < Global.MySelectedChampion.equip.Length; i++) {
			equip_data ["items_levels_" + i] = Global.MySelectedChampion.equip[i].level;
		}
		for (int i = 0; i < Global.MySelectedChampion.skill_levels.Length; i++) {
			equip_data ["skills_levels_" + i] = Global.MySelectedChampion.skill_levels [i];
		}
		equip_data ["champ"] = Global.MySelectedChampion.index;
		equip_data ["skin"] = 0;
		equip_data ["level"] = Global.MySelectedChampion.level;

		return equip_data;
	}
}
