// Stand-in for the Google Play Games plug-in's saved games (GooglePlayGames.BasicApi.SavedGame).
// Each saved game is a file named after it in Application.persistentDataPath, standing in for the
// player's cloud slot; callbacks run at once.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError
    }

    /// <summary>An opened saved game.</summary>
    public interface ISavedGameMetadata
    {
    }

    /// <summary>The changes to a saved game's description made on commit (none are used).</summary>
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    class FileSavedGame : ISavedGameMetadata
    {
        public string filename;
        public string path;
    }

    /// <summary>The saved-game client of PlayGamesPlatform: one file per saved game name.</summary>
    class FileSavedGameClient : ISavedGameClient
    {
        readonly Func<bool> signedIn;

        public FileSavedGameClient(Func<bool> signedIn)
        {
            this.signedIn = signedIn;
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn())
            {
                Console.WriteLine("[gpgs] open saved game " + filename + ": not signed in");
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            FileSavedGame game = new FileSavedGame
            {
                filename = filename,
                path = Path.Combine(Application.persistentDataPath, "SavedGame_" + filename + ".bin")
            };
            Console.WriteLine("[gpgs] open saved game " + filename);
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            FileSavedGame game = (FileSavedGame)metadata;
            // A saved game that was never written reads as empty, as a new slot does.
            byte[] data = File.Exists(game.path) ? File.ReadAllBytes(game.path) : new byte[0];
            Console.WriteLine("[gpgs] read saved game " + game.filename + " (" + data.Length + " bytes)");
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            FileSavedGame game = (FileSavedGame)metadata;
            File.WriteAllBytes(game.path, updatedBinaryData);
            Console.WriteLine("[gpgs] write saved game " + game.filename + " (" + updatedBinaryData.Length + " bytes)");
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}
