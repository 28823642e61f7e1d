// Stand-in for Unity's Debug and Logger (UnityEngine): log lines printed through EngineHost.Log unless logging is off.
namespace UnityEngine
{
    public sealed class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        static void Print(string prefix, object message)
        {
            if (unityLogger.logEnabled) EngineHost.Log(prefix + (message?.ToString() ?? "Null"));
        }

        public static void Log(object message) => Print("", message);
        public static void LogWarning(object message) => Print("Warning: ", message);
        public static void LogError(object message) => Print("Error: ", message);
    }
}
