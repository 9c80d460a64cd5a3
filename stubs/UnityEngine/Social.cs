// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), written from the
// game's calls: GPGS.cs signs in, reports scores and achievement progress and opens the boards through Social.
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The signed-in player of a platform.</summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>A sign-in platform (Google Play Games' PlayGamesPlatform implements this).</summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    /// <summary>Unity's Social front: every call goes to Social.Active.</summary>
    public static class Social
    {
        static ISocialPlatform active;

        /// <summary>The platform in use; until a plug-in sets one, a local platform where sign-in succeeds.</summary>
        public static ISocialPlatform Active
        {
            get { if (active == null) active = new LocalPlatform(); return active; }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        internal static void Reset() { active = null; }

        class LocalUser : ILocalUser
        {
            bool signedIn;
            public void Authenticate(Action<bool> callback) { signedIn = true; if (callback != null) callback(true); }
            public bool authenticated { get { return signedIn; } }
        }

        class LocalPlatform : ISocialPlatform
        {
            readonly LocalUser user = new LocalUser();
            public ILocalUser localUser { get { return user; } }
            public void ReportScore(long score, string board, Action<bool> callback) { Console.WriteLine("[social] ReportScore(" + score + ", " + board + ")"); if (callback != null) callback(true); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Console.WriteLine("[social] ReportProgress(" + achievementID + ", " + progress + ")"); if (callback != null) callback(true); }
            public void ShowAchievementsUI() { Console.WriteLine("[social] ShowAchievementsUI"); }
            public void ShowLeaderboardUI() { Console.WriteLine("[social] ShowLeaderboardUI"); }
        }
    }
}
