using UnityEngine;

/// <summary>
/// Plays the game's effect sounds by clip number through an AudioSource, usually Global.SFX.
/// Nothing plays while Global.bMute is set.
/// </summary>
public class SoundManager
{
    /// <summary>
    /// UI sounds by name. Each value is the clip number the scripts pass for the same sound, so
    /// an alert is 6 whether it is played by name or by number.
    /// </summary>
    public enum SoundsUI
    {
        Menu_Switch = 0,
        PopupOpen = 1,      // 구입, 장착 (Shop.BuyItem, EquipmentUI.EquipItem)
        Popup = 5,
        Alert = 6,          // 경고
        Cancel = 66,        // 취소 (PVP_Popup.CancelPVP)
        GameStart = 58,     // 게임 시작 (UIManager.LoadGameScene)
        Button = 4,
        Button2 = 64        // PVP 버튼 (PVP_Popup.SearchingPVP, AcceptMatching)
    }

    /// <summary>
    /// One more than the highest clip number the scripts play (66).
    /// </summary>
    const int ClipCount = 67;

    /// <summary>
    /// One clip per number; the sounds themselves are not shipped, so each is unset.
    /// </summary>
    static AudioClip[] clips = new AudioClip[ClipCount];

    public static void PlaySound(AudioSource source, int clip)
    {
        if (Global.bMute)
            return;

        source.PlayOneShot(clips[clip]);
    }
}
