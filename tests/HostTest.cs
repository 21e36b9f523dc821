using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using NatShareU;
using Toast.Analytics;
using Toast.Gamebase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the host afresh at IntroScene on an empty data folder, with every stand-in cleared.
    /// </summary>
    public abstract class HostTest
    {
        protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "unity-game-tests-" + Environment.ProcessId);

        protected HostTest()
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
            Gamebase.ResetForTests();
            Gamebase.Network.TestOverride = GamebaseNetworkType.TYPE_WIFI;
            MoPubAndroid.ResetForTests();
            PlayGamesPlatform.ResetForTests();
            FB.Reset();
            GameAnalytics.Traced.Clear();
            SingularSDK.Events.Clear();
            NatShare.Shared.Clear();
            AudioController.ResetState();
            UnityEngine.Random.InitState(7);
        }

        protected static string Start()
        {
            return GameHost.Start();
        }

        /// <summary>Runs commands through the host and returns what they printed.</summary>
        protected static string Run(params string[] commands)
        {
            return string.Join("\n", commands.Select(GameHost.Execute));
        }

        /// <summary>Starts the game and waits in the lobby.</summary>
        protected static string StartToLobby()
        {
            return Start() + Run("wait 1.5");
        }

        protected static string Screen()
        {
            return GameHost.Screen();
        }

        protected static UserInfo Profile
        {
            get { return GameGlobal.Instance._userInfo; }
        }
    }
}
