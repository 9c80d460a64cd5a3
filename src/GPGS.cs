/*
 * Connects the game to Google Play Games. On Awake it configures the Play Games platform with
 * saved games enabled, makes it Unity's Social backend and signs the player in. It then offers
 * leaderboard and achievement reporting and UI, gated on the isLogin flag. Cloud saves use one
 * snapshot named by m_saveFileName and store UTF-8 text. Save and load both open that snapshot
 * with automatic conflict resolution and go on through chained callbacks, which share loadedData
 * as the text in transit and isProcessing as the busy flag that the last callback clears. A load
 * runs as a coroutine that polls isProcessing each frame, then hands the decoded string to the
 * caller's action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GPGS : MonoBehaviour
{
    public PlayGamesClientConfiguration config;

    private string leaderboard;
    /// <summary>
    /// Set true only in Login's success callback and cleared by Logout; the score and achievement
    /// senders check this flag rather than isAuthenticated.
    /// </summary>
    public bool isLogin = false;

    const string m_saveFileName = "ez_data";
    /// <summary>
    /// True from the start of a save or load until the callback that ends it; the load coroutine
    /// waits on it, and LoadFromCloud won't start a load while it is set.
    /// </summary>
    public bool isProcessing { get; private set; }
    /// <summary>
    /// Holds the string to write during a save and the decoded result after a load; a load clears
    /// it first, so it stays null when the load fails.
    /// </summary>
    public string loadedData { get; private set; }

    /// <summary>
    /// Reads the live sign-in state from Unity's Social API, unlike isLogin, which changes only in
    /// Login and Logout.
    /// </summary>
    public bool isAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    private string leaderboard_1 = "YOUR_LEADERBOARD_ID_1";
    private string leaderboard_2 = "YOUR_LEADERBOARD_ID_2";
    private string leaderboard_3 = "YOUR_LEADERBOARD_ID_3";
    private string leaderboard_4 = "YOUR_LEADERBOARD_ID_4";
    private string leaderboard_5 = "YOUR_LEADERBOARD_ID_5";

    string achievement = string.Empty;

    private void Awake()
    {
        // Activation runs first so that Login's Authenticate call and the later casts of
        // Social.Active to PlayGamesPlatform reach Google Play Games.
        ActiveGPGS();
        Login();
    }

    public bool IsLogin()
    {
        return isLogin;
    }

    public void ActiveGPGS()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success == true)
            {
                Debug.Log("google play service Active Before Auth Success");
            }
            else
            {
                Debug.Log("google play service Active Before Auth Failed");
            }
        });
        config = new PlayGamesClientConfiguration.Builder().
           EnableSavedGames().Build(); // 플레이어 저장 데이터를 클라우드에서 사용하기 위해 필요함.

        // InitializeInstance comes before Activate so the platform is built with saved games
        // enabled, which the SavedGame client used below requires.
        PlayGamesPlatform.InitializeInstance(config);
        // 테스팅시에는 debug를 켜고 하자~
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void Login()
    {
        // When the player is already signed in, no callback runs, so isLogin keeps its current
        // value.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success == true)
                {
                    isLogin = true;
                    Debug.Log("google play service login success");
                }
                else
                {
                    Debug.Log("google play service login failed");
                }
            });
        }
    }

    public void Logout()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        isLogin = false;
        Debug.Log("google play service logout");
    }

    public string Get_GPGS_ID()
    {
        return ((PlayGamesPlatform)Social.Active).GetUserId();
    }

    // 리더보드 Score Send
    public void SendLeaderBoardScore(int score, int type)
    {
        if (isLogin == false)
        {
            return;
        }
        // Types 0 to 4 pick one of the five ids; any other value leaves leaderboard holding the id
        // from the previous call, or null if none was ever set.
        switch (type)
        {
            case 0:
                leaderboard = leaderboard_1;
                break;
            case 1:
                leaderboard = leaderboard_2;
                break;
            case 2:
                leaderboard = leaderboard_3;
                break;
            case 3:
                leaderboard = leaderboard_4;
                break;
            case 4:
                leaderboard = leaderboard_5;
                break;
        }
        // The callback only logs the outcome; nothing retries a failed report.
        Social.ReportScore(score, leaderboard, (bool success) =>
        {
            if (success == true)
            {
                //on success 
                Debug.Log("google play service SendLeaderBoardScore success");
            }
            else
            {
                //error management 
                Debug.Log("google play service SendLeaderBoardScore failed");
            }
        });
    }
    // 업적
    public void SendAchievementScore(string id, double score)
    {
        if (isLogin == false)
        {
            return;
        }

        // Unity's Social API treats progress as a percentage, so a score of 100.0 completes the
        // achievement.
        Social.ReportProgress(id, score, (bool success) =>
        {
            if (success == true)
            {
                Debug.Log("google play service SendAchievementScore success");
            }
            else
            {
                Debug.Log("google play service SendAchievementScore failed");
            }
        });
    }

    // 리더보드 보기
    public void ShowLeaderBoard()
    {
        Login();
        // Login starts sign-in only if needed; this second Authenticate call supplies a callback,
        // so the UI opens once sign-in succeeds and nothing opens on failure.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
        });
    }

    // 업적 보기
    public void ShowAchieveBoard()
    {
        Login();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ShowAchievementsUI();
            }
        });
    }

    #region 클라우드 데이터 로드
    void ProcessCloudData(byte[] cloudData)
    {
        // A null result ends the load here; loadedData stays null, so the caller's action is not run.
        if (cloudData == null)
        {
            Global.SetNoticeAlarm(Global.Strings[28].text);
            UIManager.uiManager.Loading.SetActive(false);
            Debug.Log("No Data saved to the cloud");
            return;
        }

        string progress = BytesToString(cloudData);
        loadedData = progress;
    }

    public void LoadFromCloud(System.Action<string> afterLoadAction)
    {
        // While a save or load is running, the player is signed in, so Login does nothing and this
        // request ends without calling afterLoadAction.
        if (isAuthenticated && !isProcessing)
        {
            StartCoroutine(LoadFromCloudRoutin(afterLoadAction));
        }
        else
        {
            Login();
        }
    }

    IEnumerator LoadFromCloudRoutin(System.Action<string> loadAction)
    {
        isProcessing = true;
        // Also discards text left over from a save, since both paths share this property.
        loadedData = null;
        // The open below reads from cache or network and, on conflict, keeps the snapshot with the
        // longest playtime; OnFileOpenToLoad continues the chain.
        Debug.Log("Loading game progress from the cloud.");

        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveFileName, DataSource.ReadCacheOrNetwork
               , ConflictResolutionStrategy.UseLongestPlaytime, OnFileOpenToLoad);

        // Callbacks arrive asynchronously. Each path through the chain sets isProcessing false: an
        // open failure in OnFileOpenToLoad, or either read outcome in OnGameLoad after decoding.
        // The wait then ends on the next frame.
        while (isProcessing)
        {
            yield return null;
        }

        // Only a read that succeeded sets loadedData; a failure has shown its notice already.
        if (loadedData != null)
        {
            loadAction(loadedData);
        }
    }
    #endregion

    #region 데이터 클라우드 슬롯에 저장

    public void SaveToCloud(string dataToSave) // 현재는 누르면 무조건 저장
    {
        if (isAuthenticated)
        {
            // The text waits here until OnFileOpenToSave encodes it once the snapshot is open.
            loadedData = dataToSave;
            // Held until OnGameSave reports the commit, or until OnFileOpenToSave fails to open
            // the snapshot.
            isProcessing = true;

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveFileName, DataSource.ReadCacheOrNetwork
                  , ConflictResolutionStrategy.UseLongestPlaytime, OnFileOpenToSave);
        }
        else
        {
            Login();
        }
    }

    #region Cloud Call Back
    void OnFileOpenToSave(SavedGameRequestStatus status, ISavedGameMetadata metaData)
    {
        if (status == SavedGameRequestStatus.Success)// 가져옴
        {
            // UTF-8 here must match BytesToString on load; for example, each Hangul syllable
            // becomes three bytes and decodes back to one character.
            byte[] _dataByte = StringToBytes(loadedData);

            // Built with no fields set, so the commit writes only the data bytes.
            var update = new SavedGameMetadataUpdate.Builder().Build();

            ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(metaData, update, _dataByte, OnGameSave);
            // OnGameSave shows the notice once the commit has reported its outcome.
            Debug.Log("SaveData : " + loadedData);
        }
        else
        {
            Global.SetNoticeAlarm(Global.Strings[31].text);
            UIManager.uiManager.Loading.SetActive(false);
            Debug.LogWarning("Error opening Saved Game" + status);
            // Cleared here because no commit follows a failed open, so the save ends.
            isProcessing = false;
        }
    }

    void OnFileOpenToLoad(SavedGameRequestStatus status, ISavedGameMetadata metaData)
    {
        // On success the chain continues in OnGameLoad with the snapshot's bytes; on failure the
        // load ends here.
        if (status == SavedGameRequestStatus.Success)
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(metaData, OnGameLoad);
        }
        else
        {
            Global.SetNoticeAlarm(Global.Strings[36].text);
            UIManager.uiManager.Loading.SetActive(false);
            Debug.LogWarning("Error opening Saved Game" + status);
            isProcessing = false;
        }
    }

    void OnGameLoad(SavedGameRequestStatus status, byte[] bytes)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            ProcessCloudData(bytes);
        }
        else
        {
            Global.SetNoticeAlarm(Global.Strings[36].text);
            UIManager.uiManager.Loading.SetActive(false);
            Debug.LogWarning("Error Saving" + status);
        }
        // Cleared on both outcomes and only after ProcessCloudData, so the coroutine sees the
        // final loadedData when it resumes.
        isProcessing = false;
    }

    void OnGameSave(SavedGameRequestStatus status, ISavedGameMetadata metaData)
    {
        if (status != SavedGameRequestStatus.Success)
        {
            Global.SetNoticeAlarm(Global.Strings[31].text);
            UIManager.uiManager.Loading.SetActive(false);
            Debug.LogWarning("Error Saving" + status);
        }
        else
        {
            Global.SetNoticeAlarm(Global.Strings[30].text);
            UIManager.uiManager.Loading.SetActive(false);
        }
        // Ends the save on either outcome.
        isProcessing = false;
    }

    #endregion

    #endregion

    // 문자열 -> 바이트 배열
    byte[] StringToBytes(string stringToConvert)
    {
        return System.Text.Encoding.UTF8.GetBytes(stringToConvert);
    }

    // 바이트 배열 -> 문자열
    string BytesToString(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
