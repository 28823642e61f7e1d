// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialized; Show prints and finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Fixed at true here, while Unity Ads reports false on platforms it does not support.
        /// </summary>
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId = null) => isInitialized;
        public static void Show(ShowOptions showOptions) => Show("video", showOptions);
        public static void Show(string placementId, ShowOptions showOptions)
        {
            EngineHost.Log("UnityAds: show " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
