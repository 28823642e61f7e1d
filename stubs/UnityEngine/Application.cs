// Stand-in for Unity's Application (UnityEngine): data paths set by the host, app identity, URL opening and quit.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; private set; } = "";
        public static string streamingAssetsPath { get; private set; } = "";
        internal static string resourcesPath = "";
        /// <summary>
        /// Fixed here, while Unity returns the version set in the Player Settings.
        /// </summary>
        public static string version => "1.0";
        public static string productName => "Asterings";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;

        public static void OpenURL(string url) => EngineHost.Log("OpenURL " + url);
        public static void Quit() => EngineHost.Quit();

        internal static void Reset(string persistent, string streaming, string resources)
        {
            persistentDataPath = persistent;
            streamingAssetsPath = streaming;
            resourcesPath = resources;
        }
    }
}
