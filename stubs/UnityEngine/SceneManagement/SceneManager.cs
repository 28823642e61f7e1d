// Stand-in for Unity's SceneManager, Scene and LoadSceneMode (UnityEngine.SceneManagement): scenes built by the host's table.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene wraps a shared SceneData and compares by that reference; loads and unloads are only
    /// queued with EngineHost after checking its scene table or loaded list, and RaiseLoaded calls
    /// each sceneLoaded handler in turn, logging any exception so later handlers still run.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal string name, path;
        internal bool loaded;
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) => this.data = data;

        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;

        public bool Equals(Scene other) => ReferenceEquals(data, other.data);
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
        public static bool operator ==(Scene a, Scene b) => a.Equals(b);
        public static bool operator !=(Scene a, Scene b) => !a.Equals(b);
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            if (!EngineHost.Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return EngineHost.QueueLoad(sceneName, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            foreach (SceneData s in EngineHost.loadedScenes)
                if (s.name == sceneName || s.path == sceneName) return UnloadSceneAsync(new Scene(s));
            Debug.LogError("Scene to unload is invalid: " + sceneName);
            return null;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            return EngineHost.QueueUnload(scene.data);
        }

        internal static void RaiseLoaded(SceneData scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(new Scene(scene), mode); }
                catch (Exception e) { Life.LogException(e); }
            }
        }

        internal static string ShortName(string path) =>
            path.EndsWith(".unity", StringComparison.OrdinalIgnoreCase) ? Path.GetFileNameWithoutExtension(path) : path;
    }
}
