// Stand-in for the Google Play Games plug-in's GooglePlayGames.BasicApi enums that the game passes
// to the saved-game client: where to read from and how to settle a conflict.
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }
}
