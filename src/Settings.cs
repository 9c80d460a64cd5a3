/*
 * Settings panel: labels, sound and notification toggles kept in PlayerPrefs, a store rating link,
 * leaderboard and achievement screens, cloud save and load, language choice and sharing. Setting
 * redraws the toggle icons and the one-time share reward badge; it runs on enable and after each
 * toggle. ShareGame sends an Android share intent and grants a one-time reward. The two static
 * methods pass structs to native plugin functions for another sharing path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;

public class Settings : MonoBehaviour
{
    public GameObject LanguagePanel;

    public UISprite BGM;
    public UISprite Notify;
    public UILabel[] txt_Settings;
    public GameObject shareEvent;
    public GameObject ratingEvent;

    /// <summary>
    /// These structs are passed by reference to native code, so their field order and types must
    /// match what that code expects.
    /// </summary>
    public struct ConfigStruct
    {
        public string title;
        public string message;
    }
    public struct SocialSharingStruct
    {
        public string text;
        public string url;
        public string image;
        public string subject;
    }

    /// <summary>
    /// "__Internal" binds to functions linked into the app binary itself rather than to a separate
    /// library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void showAlertMessage(ref ConfigStruct conf);
    [DllImport("__Internal")]
    private static extern void showSocialSharing(ref SocialSharingStruct conf);

    void Start()
    {
        for (int i = 0; i < txt_Settings.Length; i++)
        {
            // Labels take consecutive string entries, so label i uses entry 82 + i.
            txt_Settings[i].text = Global.Strings[82 + i].text;
        }
    }

    private void OnEnable()
    {
        Setting();
    }

    void Setting()
    {
        if (Global.bMute)
            BGM.spriteName = "Icon_SoundOff";
        else
            BGM.spriteName = "Icon_SoundOn";

        // All four button state sprites get the same name, so the icon stays the same when
        // hovered, pressed or disabled.
        BGM.GetComponent<UIButton>().normalSprite = BGM.spriteName;
        BGM.GetComponent<UIButton>().disabledSprite = BGM.spriteName;
        BGM.GetComponent<UIButton>().pressedSprite = BGM.spriteName;
        BGM.GetComponent<UIButton>().hoverSprite = BGM.spriteName;

        if (Global.bNotify)
            Notify.spriteName = "Icon_NotiOn";
        else
            Notify.spriteName = "Icon_NotiOff";

        Notify.GetComponent<UIButton>().normalSprite = Notify.spriteName;
        Notify.GetComponent<UIButton>().disabledSprite = Notify.spriteName;
        Notify.GetComponent<UIButton>().pressedSprite = Notify.spriteName;
        Notify.GetComponent<UIButton>().hoverSprite = Notify.spriteName;

        // The share badge shows until the share reward has been claimed; the rating badge is
        // always hidden.
        shareEvent.SetActive(!Global.pData.shareEvent);
        ratingEvent.SetActive(false);
    }

    public void SoundOnOff()
    {
        Global.bMute = !Global.bMute;
        // Muting disables both the effects source and the manager's audio source. The flag is
        // stored as the text of the bool.
        Global.SFX.enabled = !Global.bMute;
        UIManager.uiManager.GetComponent<AudioSource>().enabled = !Global.bMute;
        PlayerPrefs.SetString("Mute", Global.bMute.ToString());
        Setting();
    }

    public void NotifyOnOff()
    {
        Global.bNotify = !Global.bNotify;
        // Stored as the text of the bool, the same way as the mute flag.
        PlayerPrefs.SetString("Notify", Global.bNotify.ToString());
        Setting();
    }

    public void Rating()
    {
        Application.OpenURL("market://details?id=com.Zalvovex.EzrealMirror2");
    }

    public void Ranking()
    {
        Global.gpgs.ShowLeaderBoard();
    }

    public void Achivement()
    {
        Global.gpgs.ShowAchieveBoard();
    }

    public void Save()
    {
        // The loading overlay is shown here; it is not hidden in this class.
        UIManager.uiManager.Loading.SetActive(true);
        PlayerData.SaveCloud();
    }

    public void Load()
    {
        UIManager.uiManager.Loading.SetActive(true);
        PlayerData.LoadFromCloud();
    }

    public void Language()
    {
        Global.OpenUI(LanguagePanel);
    }

    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/Zalvovex/");
    }

    public void ShareGame()
    {
        string subject = string.Empty;
        string text = string.Empty;

        if(Global.Language == 0)
        {
            subject = "이즈리얼 미러전2";
            text = "구글플레이에서 다운로드 받으세요!\nhttps://play.google.com/store/apps/details?id=com.Zalvovex.EzrealMirror2";
        }
        else
        {
            subject = "Ezreal Mirror Match2";
            text = "Download the game on play store at\nhttps://play.google.com/store/apps/details?id=com.Zalvovex.EzrealMirror2";
        }

        // Builds an ACTION_SEND intent with plain text, a subject and a body, wraps it in a
        // chooser titled "Share" and starts it from the current Unity activity. These calls need
        // an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        //Intent object creation
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
        currentActivity.Call("startActivity", jChooser);

        // The reward is granted as soon as the chooser is launched, whether or not anything is
        // shared. Setting then hides the badge.
        if(!Global.pData.shareEvent)
        {
            Global.pData.shareEvent = true;
            Global.pData.GetRP(3);
            Global.bReserveShare = true;
            Setting();
        }
    }

    public static void CallSocialShare(string title, string message)
    {
        ConfigStruct conf = new ConfigStruct();
        conf.title = title;
        conf.message = message;
        showAlertMessage(ref conf);
    }

    public static void CallSocialShareAdvanced(string defaultTxt, string subject, string url, string img)
    {
        SocialSharingStruct conf = new SocialSharingStruct();
        conf.text = defaultTxt;
        conf.url = url;
        conf.image = img;
        conf.subject = subject;
        showSocialSharing(ref conf);
    }

    public void SelectLanguage(GameObject pressed)
    {
        switch (pressed.name)
        {
            case "ko":
                Global.Language = 0;
                break;
            case "en":
                Global.Language = 1;
                break;
        }

        // Names other than "ko" and "en" leave the language as it was but still save it and reload
        // the scene.
        PlayerPrefs.SetInt("Language", Global.Language);
        Global.LoadStrings();
        SceneManager.LoadScene("MainScene");
    }
}
