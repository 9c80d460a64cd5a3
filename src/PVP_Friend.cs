using UnityEngine;

/// <summary>
/// The friend match room: create a room under a new number, or join a friend's room by its name.
/// friend_buttons are hidden while the room is made or joined, and EZ_PhotonNetwork shows them
/// again when that fails or the server is full.
/// </summary>
public class PVP_Friend : MonoBehaviour
{
    public GameObject friend_buttons;
    public UILabel txt_Create;
    public UILabel txt_Join;
    public UILabel txt_State;

    string roomName = string.Empty;

    void OnEnable()
    {
        txt_Create.text = Global.Strings[120].text;
        txt_Join.text = Global.Strings[121].text;
        friend_buttons.SetActive(true);
    }

    private void FixedUpdate()
    {
        // While the buttons are shown no room is being made or joined.
        if (friend_buttons.activeSelf)
        {
            txt_State.text = Global.Strings[122].text;
        }
        else
        {
            txt_State.text = Global.Strings[123].text + "\n" + roomName;
        }
    }

    //방 만들기
    public void CreateRoom()
    {
        SoundManager.PlaySound(Global.SFX, 64);

        // The room is named by a random number, which the friend types to join it.
        roomName = Random.Range(1000, 10000).ToString();
        friend_buttons.SetActive(false);
        EZ_PhotonNetwork.ez_network.CreateFriendGame(roomName);
    }

    //방 참가
    public void JoinRoom(string room_name)
    {
        SoundManager.PlaySound(Global.SFX, 64);

        roomName = room_name;
        friend_buttons.SetActive(false);
        EZ_PhotonNetwork.ez_network.JoinFriendGame(roomName);
    }

    //방 닫기
    public void CloseRoom()
    {
        SoundManager.PlaySound(Global.SFX, (int)SoundManager.SoundsUI.Cancel);

        EZ_PhotonNetwork.ez_network.MatchCanceled();
        friend_buttons.SetActive(true);
        Global.ClosePopup(gameObject);
    }
}
