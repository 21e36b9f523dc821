// Stand-in for the Unity engine's Social API and its local platform: a local sign-in and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, long> Leaderboards = new Dictionary<string, long>();
        public bool refuseSignIn;

        public ILocalUser localUser
        {
            get { return this; }
        }

        public string id
        {
            get { return authenticated ? "local-user" : "0"; }
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !refuseSignIn;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                Leaderboards[board] = Math.Max(score, Leaderboards.TryGetValue(board, out long best) ? best : 0);
            }
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard:" + (Leaderboards.Count == 0 ? " (empty)" : string.Empty));
            foreach (KeyValuePair<string, long> entry in Leaderboards)
            {
                Debug.Log("  " + entry.Key + ": " + id + " " + entry.Value);
            }
        }
    }
}
