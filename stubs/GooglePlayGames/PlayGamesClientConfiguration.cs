// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration (Google Play Games plug-in):
// the client settings, made with its Builder.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool savedGamesEnabled;

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { savedGamesEnabled = savedGames };
            }
        }
    }
}
