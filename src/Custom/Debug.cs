using UnityEngine;

namespace Custom
{
    /// <summary>
    /// The game's log calls, forwarded to Unity's Debug.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Log(object message, Color color)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
