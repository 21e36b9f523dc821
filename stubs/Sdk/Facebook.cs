// Stand-in for the Facebook SDK for Unity (Facebook.Unity): keeps what was activated and logged.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static readonly List<string> Logged = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Initialization completes at once, and onInitComplete is called within this call;
            // onHideUnity and authResponse are ignored.
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Log("ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Log(System.FormattableString.Invariant($"LogAppEvent {logEvent}/{valueToSum}"));
        }

        public static void Reset()
        {
            IsInitialized = false;
            Logged.Clear();
        }

        private static void Log(string entry)
        {
            Logged.Add(entry);
            UnityEngine.Debug.Log("[Facebook] " + entry);
        }
    }
}
