    /// <summary>
    /// Holds analytics event names as compile-time constants, which are inlined wherever they are
    /// used. Callers get each constant's value, not its identifier, and several values differ from
    /// their names, such as First_InLobby, whose value begins with a digit.
    /// </summary>
    public class AnalyticsConstants
    {
        public const string Firststep = "Firststep";
        public const string First_InLobby = "1st_InLobby";
        public const string First_Play = "1st_Play";
        public const string First_Restart = "1st_Restart";
        public const string First_Other = "1st_Other";
        public const string Play_1st = "Play_1st";
        public const string Play_3rd = "Play_3rd";
        public const string Play_5rd = "Play_5rd";
        public const string Play_7rd = "Play_7rd";
        public const string Play_10rd = "Play_10rd";
        public const string Reward_AD1 = "Reward_AD1";
        public const string Reward_AD1_Finish = "Reward_AD1_Finish";

        public const string First_InGame = "1st_InGame";
        public const string First_Home = "1st_Home";
    }
