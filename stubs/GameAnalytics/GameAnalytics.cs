// Stand-in for GameAnalytics (GameAnalyticsSDK): each analytics event is printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Complete, Fail }

    public class GameAnalytics
    {
        public static void Initialize() => EngineHost.Log("GameAnalytics: initialized");

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02)
            => EngineHost.Log("GameAnalytics: progression " + status + " " + progression01 + ":" + progression02);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score)
            => EngineHost.Log("GameAnalytics: progression " + status + " " + progression01 + ":" + progression02 + " score " + score);

        /// <summary>
        /// Any event name is printed here; the real SDK checks the name's format and drops invalid
        /// design events.
        /// </summary>
        public static void NewDesignEvent(string eventName) => EngineHost.Log("GameAnalytics: design " + eventName);
    }
}
