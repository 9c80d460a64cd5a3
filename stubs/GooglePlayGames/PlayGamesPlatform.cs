// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plug-in): the Play Games sign-in
// platform behind Unity's Social API. Sign-in always succeeds; score and achievement reports succeed
// and print a "[gpgs] ..." line; saved games are files in Application.persistentDataPath.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly PlayGamesClientConfiguration config;
        readonly PlayGamesUser user = new PlayGamesUser();
        readonly ISavedGameClient savedGame;

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            this.config = config;
            savedGame = new FileSavedGameClient(() => user.authenticated && this.config.savedGamesEnabled);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                return instance;
            }
        }

        /// <summary>Starts the platform with this configuration, signed out, as at app start.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration ?? new PlayGamesClientConfiguration());
        }

        /// <summary>Makes Play Games the platform behind Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("Activate");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        public string GetUserId()
        {
            return user.id;
        }

        public void SignOut()
        {
            user.SignOut();
            Log("SignOut");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Log("ReportScore " + score + " to " + board);
            if (callback != null)
                callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Log("ReportProgress " + achievementID + " " + progress);
            if (callback != null)
                callback(true);
        }

        /// <summary>
        /// Only prints in this stub. The real plug-in opens the Play Games achievements screen
        /// here, and the leaderboard screen in ShowLeaderboardUI.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Log("ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Log("ShowLeaderboardUI");
        }

        /// <summary>
        /// Prints every line whatever DebugLogEnabled is set to, while the plug-in's own logging
        /// follows that flag.
        /// </summary>
        static void Log(string line)
        {
            Console.WriteLine("[gpgs] " + line);
        }

        /// <summary>The Play Games player of this device; sign-in always succeeds.</summary>
        class PlayGamesUser : ILocalUser
        {
            bool signedIn;

            public void Authenticate(Action<bool> callback)
            {
                signedIn = true;
                Log("sign-in succeeded");
                if (callback != null)
                    callback(true);
            }

            public void SignOut()
            {
                signedIn = false;
            }

            public bool authenticated
            {
                get { return signedIn; }
            }

            public string id
            {
                // Every signed-in player gets the same fixed id in this stub, where Play Games
                // gives each player their own id.
                get { return signedIn ? "g0000000000" : ""; }
            }
        }
    }
}
