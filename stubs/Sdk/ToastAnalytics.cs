// Stand-in for Toast Analytics (NHN's game analytics SDK): keeps and prints what was traced.
using System;
using System.Collections.Generic;

namespace Toast.Analytics
{
    public static class GameAnalytics
    {
        public static readonly List<string> Traced = new List<string>();

        public static void setDebugMode(bool enable)
        {
        }

        /// <summary>
        /// This sets nothing up and returns 0 on every call; setUserId and setDebugMode do nothing,
        /// so no user id reaches the traces.
        /// </summary>
        public static int initializeSdk(string appKey, string companyId, string appVersion, bool useLoggingUserId)
        {
            return 0;
        }

        public static void setUserId(string userId, bool useCampaignOrPromotion)
        {
        }

        public static void traceActivation()
        {
            Trace("traceActivation");
        }

        public static void traceDeactivation()
        {
            Trace("traceDeactivation");
        }

        public static void traceEvent(string eventType, string eventCode, string param1, string param2, double value, int level)
        {
            Trace(FormattableString.Invariant($"traceEvent {eventType}/{eventCode}/{param1}/{param2}/{value}/{level}"));
        }

        public static void traceMoneyConsumption(string usageCode, string type, double amount, int level)
        {
            Trace(FormattableString.Invariant($"traceMoneyConsumption {usageCode}/{type}/{amount}/{level}"));
        }

        public static void traceMoneyAcquisition(string usageCode, string type, double amount, int level)
        {
            Trace(FormattableString.Invariant($"traceMoneyAcquisition {usageCode}/{type}/{amount}/{level}"));
        }

        private static void Trace(string entry)
        {
            Traced.Add(entry);
            UnityEngine.Debug.Log("[Toast Analytics] " + entry);
        }
    }
}
