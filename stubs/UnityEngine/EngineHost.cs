// Stand-in for the Unity player (UnityEngine): the host's side, which owns objects and scenes, steps the player loop and sends pause and resume.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        sealed class SceneOp
        {
            internal AsyncOperation op;
            internal string name;
            internal LoadSceneMode mode;
            internal SceneData unload;
        }

        public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();
        public static float FrameTime = 1f / 30f;
        public static Action<string> Log = Console.WriteLine;
        public static bool Building { get; set; }
        public static bool QuitRequested { get; internal set; }
        public static event Action AfterLateUpdate;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene;
        static SceneData buildingScene, keptScene;
        static readonly List<SceneOp> sceneOps = new List<SceneOp>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static int componentCount;
        static double fixedAccumulator;

        // Due times are met with a little slack, so that n frames of FrameTime always add up to n * FrameTime.
        internal static bool Reached(double due) => Time.scaled >= due - 1e-6;
        internal static bool ReachedUnscaled(double due) => Time.unscaled >= due - 1e-6;

        public static void Reset(string persistentDataPath, string streamingAssetsPath, string resourcesPath)
        {
            Application.Reset(persistentDataPath, streamingAssetsPath, resourcesPath);
            PlayerPrefs.Load();
        }

        public static void Step()
        {
            Time.frames++;
            // Every frame lasts exactly FrameTime, whereas Unity measures the real time each frame
            // took; scaled time then advances by FrameTime times timeScale.
            Time.unscaledDelta = FrameTime;
            Time.delta = FrameTime * Time.timeScale;
            Time.scaled += Time.delta;
            Time.unscaled += FrameTime;
            Input.NextFrame();

            RunSceneOps();
            RunStarts();
            fixedAccumulator += Time.delta;
            for (int n = 0; Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6; n++)
            {
                // Catch-up is capped at five fixed steps a frame, with the rest of the backlog
                // dropped, unlike Unity, which bounds catch-up by Time.maximumDeltaTime.
                if (n == 5) { fixedAccumulator = 0; break; }
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedClock += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                RunMessage("FixedUpdate");
                for (int i = 0, count = components.Count; i < count; i++)
                    if (components[i] is Rigidbody body && !body.destroyedFlag && body.gameObject.IsLive && body.gameObject.activeInHierarchy)
                        body.Integrate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            RunStarts();
            RunMessage("Update");
            Coroutine.RunFrame();
            InvokeTimer.Run();
            RunMessage("LateUpdate");
            try { AfterLateUpdate?.Invoke(); }
            catch (Exception e) { Life.LogException(e); }
            Coroutine.RunEndOfFrame();
            RunResumes();
            // Objects whose destroy time has come go only after LateUpdate and end-of-frame
            // coroutines here, while Unity removes them before rendering, so such coroutines can
            // still see objects Unity would already have removed.
            RunDestroys();
            objects.RemoveAll(g => g.destroyedFlag || (g.sceneData == null && !g.pending));
            components.RemoveAll(c => c.destroyedFlag || c.gameObject.destroyedFlag || (c.gameObject.sceneData == null && !c.gameObject.pending));
        }

        static void RunStarts()
        {
            for (int i = 0, count = components.Count; i < count; i++)
            {
                Component c = components[i];
                if (!c.enabledNotified || c.wasStarted || c.destroyedFlag) continue;
                c.wasStarted = true;
                Life.Send(c, "Start", null, false);
            }
        }

        // As in Unity, a started component hears OnApplicationPause(false) between frames, at the end of its first one.
        static void RunResumes()
        {
            for (int i = 0, count = components.Count; i < count; i++)
            {
                Component c = components[i];
                if (!c.wasStarted || c.resumeSent || c.destroyedFlag) continue;
                c.resumeSent = true;
                Life.Send(c, "OnApplicationPause", false, true);
            }
        }

        // The app goes to the background (true) or comes back (false): every active component hears it.
        public static void Pause(bool pause)
        {
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy) SendMessage(go, "OnApplicationPause", pause);
        }

        static void RunMessage(string message)
        {
            for (int i = 0, count = components.Count; i < count; i++)
            {
                Component c = components[i];
                if (c.enabledNotified && c.wasStarted && !c.destroyedFlag && Life.Has(c, message)) Life.Send(c, message, null, false);
            }
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (Reached(d.due))
                {
                    destroys.Remove(d);
                    Life.DestroyNow(d.obj);
                }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyedFlag) return;
            destroys.Add((obj, Time.scaled + t));
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.pending = Building;
            if (activeScene == null && buildingScene == null)
            {
                activeScene = new SceneData { name = "Untitled", path = "", loaded = true };
                loadedScenes.Add(activeScene);
            }
            go.sceneData = buildingScene ?? activeScene;
        }

        internal static void Register(Component c)
        {
            c.order = ++componentCount;
            components.Add(c);
        }

        internal static SceneData DontDestroyScene() =>
            keptScene ??= new SceneData { name = "DontDestroyOnLoad", path = "", loaded = true };

        public static void MakePrefab(GameObject go)
        {
            go.transform.Detach();
            Unplace(go);
        }

        static void Unplace(GameObject go)
        {
            go.sceneData = null;
            go.pending = false;
            foreach (Transform child in go.transform.children) Unplace(child.gameObject);
        }

        // Life cycle for an object made while Building was set outside a scene load.
        public static void Awaken(GameObject go)
        {
            if (go.sceneData == null) go.MoveToScene(activeScene);
            Release(go);
            Life.RefreshTree(go);
        }

        static void Release(GameObject go)
        {
            go.pending = false;
            foreach (Transform child in go.transform.children) Release(child.gameObject);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            var live = new List<GameObject>();
            foreach (GameObject go in objects)
                if (go.IsLive && go.sceneData.loaded) live.Add(go);
            return live;
        }

        public static IEnumerable<string> LoadedScenes()
        {
            var names = new List<string>();
            foreach (SceneData s in loadedScenes) names.Add(s.name);
            if (keptScene != null) names.Add(keptScene.name);
            return names;
        }

        public static void SendMessage(GameObject go, string message, object arg)
        {
            if (go == null || !go.IsLive || !go.activeInHierarchy) return;
            if (arg is Collision collision) collision.Between(go);
            // Disabled behaviours are skipped, unlike Unity, which sends collision and trigger
            // messages to disabled MonoBehaviours too.
            foreach (Component c in go.components.ToArray())
                if (!c.destroyedFlag && (!(c is Behaviour b) || b.enabledFlag)) Life.Send(c, message, arg, true);
        }

        public static void KeyDown(string name) => Input.Press(name);

        public static void SetScreen(ScreenOrientation orientation) => Screen.SetDevice(orientation);

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (GameObject go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Life.Send(c, "OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            sceneOps.Add(new SceneOp { op = op, name = name, mode = mode });
            return op;
        }

        internal static AsyncOperation QueueUnload(SceneData scene)
        {
            var op = new AsyncOperation();
            sceneOps.Add(new SceneOp { op = op, unload = scene });
            return op;
        }

        // Loads complete in order: progress 0.9 on the first frame, built on a frame where activation is allowed.
        static void RunSceneOps()
        {
            while (sceneOps.Count > 0)
            {
                SceneOp s = sceneOps[0];
                if (s.unload != null)
                {
                    sceneOps.RemoveAt(0);
                    Unload(s.unload);
                    Done(s.op);
                    continue;
                }
                if (s.op.progress < 0.9f) s.op.progress = 0.9f;
                if (!s.op.allowSceneActivation) break;
                sceneOps.RemoveAt(0);
                Build(s);
            }
        }

        static void Done(AsyncOperation op)
        {
            op.progress = 1f;
            op.isDone = true;
        }

        static void Unload(SceneData scene)
        {
            if (!scene.loaded) return;
            foreach (GameObject go in objects.ToArray())
                if (go.sceneData == scene && go.transform.parent is null) Life.DestroyNow(go);
            scene.loaded = false;
            loadedScenes.Remove(scene);
            if (activeScene == scene) activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : null;
        }

        static void Build(SceneOp s)
        {
            if (s.mode == LoadSceneMode.Single)
                foreach (SceneData old in loadedScenes.ToArray()) Unload(old);
            var scene = new SceneData { name = SceneManager.ShortName(s.name), path = s.name };
            int firstObject = objects.Count, firstComponent = components.Count;
            buildingScene = scene;
            Building = true;
            try { Scenes[s.name](); }
            catch (Exception e) { Life.LogException(e); }
            Building = false;
            buildingScene = null;
            scene.loaded = true;
            loadedScenes.Add(scene);
            if (s.mode == LoadSceneMode.Single || activeScene == null) activeScene = scene;
            for (int i = firstObject; i < objects.Count; i++) objects[i].pending = false;
            for (int i = firstComponent, count = components.Count; i < count; i++) Life.Refresh(components[i]);
            Done(s.op);
            SceneManager.RaiseLoaded(scene, s.mode);
        }
    }
}
