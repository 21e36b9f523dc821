// Stand-in for Google Play Games for Unity: its platform is Unity's local Social platform.
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
    {
        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>
        /// The configuration is ignored, and only the first call creates the instance.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(new PlayGamesClientConfiguration());
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public static void ResetForTests()
        {
            Instance = null;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Every builder option is dropped: each method returns the builder unchanged, and
            /// Build gives an empty configuration.
            /// </summary>
            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
            {
                return this;
            }

            public Builder WithMatchDelegate(MatchDelegate matchDelegate)
            {
                return this;
            }

            public Builder RequestEmail()
            {
                return this;
            }

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public Builder RequestIdToken()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
    }
}
