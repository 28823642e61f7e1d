// One run of the app, as Unity would hold it: a fresh domain, the scene table, the player loop and the typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// One Session drives one run. The constructor resets the engine host and loads AppStart; Exec
    /// then runs one text command at a time, stepping frames as each command needs.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// The game's assembly, taken from m_AppController. FindType searches it before the
        /// engine's assembly, and Format expands only classes from it.
        /// </summary>
        public static readonly Assembly GameAssembly = typeof(m_AppController).Assembly;
        readonly TextWriter output;
        /// <summary>
        /// Set by the quit command. Quit also reports true when the engine host has requested
        /// quitting.
        /// </summary>
        bool quit;

        /// <summary>
        /// The order of steps: log hook, engine reset, frame time, random seed and remote settings
        /// path, then the scene table is registered, AppStart is loaded, and one frame is stepped.
        /// </summary>
        public Session(string dataDir, int seed, string remoteFile, float frameTime, TextWriter output)
        {
            this.output = output;
            // FindSrc returns the src folder, so assets is src/Assets; Register later puts DataDir
            // at src/Assets/Data.
            string assets = Path.Combine(FindSrc(), "Assets");
            Directory.CreateDirectory(dataDir);
            EngineHost.Log = line => output.WriteLine(line);
            // The data folder is passed as a full path. StreamingAssets and Resources are taken
            // from under src/Assets.
            EngineHost.Reset(Path.GetFullPath(dataDir), Path.Combine(assets, "StreamingAssets"), Path.Combine(assets, "Resources"));
            EngineHost.FrameTime = frameTime;
            // UnityEngine.Random is seeded here, so runs with the same seed draw the same random
            // sequence.
            UnityEngine.Random.InitState(seed);
            RemoteSettings.FilePath = remoteFile;
            SceneTable.Register(assets);
            SceneManager.LoadScene("AppStart");
            EngineHost.Step();
        }

        public bool Quit => quit || EngineHost.QuitRequested;

        /// <summary>
        /// The caller gets two delegates: index 0 is an Action&lt;string&gt; that runs Exec, and
        /// index 1 is a Func&lt;bool&gt; that reads Quit.
        /// </summary>
        public static object[] Open(string dataDir, int seed, string remoteFile, float frameTime, TextWriter output)
        {
            var session = new Session(dataDir, seed, remoteFile, frameTime, output);
            return new object[] { (Action<string>)session.Exec, (Func<bool>)(() => session.Quit) };
        }

        /// <summary>
        /// Walks up from the app's base folder, then from the current folder, to the first ancestor
        /// that has src/Assets/Resources, and returns that ancestor's src. From /w/bin/Debug with
        /// /w/src/Assets/Resources present, it returns /w/src; if neither walk finds one, it
        /// throws.
        /// </summary>
        static string FindSrc()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets", "Resources"))) return Path.Combine(dir.FullName, "src");
            throw new DirectoryNotFoundException("src/Assets not found");
        }

        /// <summary>
        /// Runs one command. Blank lines and lines starting with # are skipped without an echo, and
        /// every other line is echoed after "&gt; ". Failures are printed as "error: ..." rather
        /// than thrown, so the next command still runs.
        /// </summary>
        public void Exec(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            output.WriteLine("> " + line);
            List<string> words = Split(line);
            // rest is every word after the first, joined by single spaces with quotes removed. For
            // example, click "Play  Game" gives rest "Play  Game", while click Play  Game gives
            // "Play Game".
            string rest = words.Count > 1 ? string.Join(" ", words.Skip(1)) : "";
            try
            {
                switch (words[0])
                {
                    // The seconds are parsed with the invariant culture, so "0.5" means half a
                    // second whatever the machine's locale.
                    case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "call": Call(words[1], words.Skip(2).ToArray()); break;
                    // After a click one frame is stepped. key and tap step two frames; tap is the
                    // space key.
                    case "click": Click(rest); Frames(1); break;
                    case "key": EngineHost.KeyDown(words[1].ToLowerInvariant()); Frames(2); break;
                    case "tap": EngineHost.KeyDown("space"); Frames(2); break;
                    case "alert":
                        // The alert text is the rest of the line. A message is printed when no
                        // alert is open to take it.
                        if (!NPBinding.UI.Answer(rest)) output.WriteLine("no alert is open");
                        Frames(1);
                        break;
                    // trigger a b sends OnTriggerEnter, and trigger a b exit sends OnTriggerExit;
                    // collide always sends OnCollisionEnter.
                    case "trigger": Physics(words[1], words[2], words.Count > 3 && words[3] == "exit" ? "OnTriggerExit" : "OnTriggerEnter"); break;
                    case "collide": Physics(words[1], words[2], "OnCollisionEnter"); break;
                    case "pause": EngineHost.Pause(true); Frames(1); break;
                    case "resume": EngineHost.Pause(false); Frames(1); break;
                    case "add": Add(words[1]); break;
                    case "show": Show(); break;
                    case "get": Get(words[1]); break;
                    // quit sets the local flag and also calls Application.Quit.
                    case "quit": quit = true; Application.Quit(); break;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                // Errors thrown inside a method called through reflection arrive wrapped in
                // TargetInvocationException; the inner message is shown instead.
                output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
        }

        /// <summary>
        /// Splits on whitespace outside double quotes. Quote marks are dropped and only switch
        /// quoting, and any records that a word has started, so "" gives an empty word. For
        /// example, call X.Y "a b" "" gives [call, X.Y, a b, ""].
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(ch); any = true; }
            }
            // The last word has no whitespace after it, so it is added here.
            if (any) words.Add(sb.ToString());
            return words;
        }

        /// <summary>
        /// The frame count is seconds / FrameTime rounded, with at least one frame. With FrameTime
        /// 0.02, wait 0.5 steps 25 frames and wait 0 steps 1.
        /// </summary>
        public void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Round(seconds / EngineHost.FrameTime)));

        /// <summary>
        /// Stops early once the engine host has requested quitting.
        /// </summary>
        void Frames(int n)
        {
            for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Step();
        }

        /// <summary>
        /// Matches on the simple type name only, taking the first match in the game assembly, then
        /// in the engine's assembly. It throws when neither has one.
        /// </summary>
        public static Type FindType(string name)
        {
            Type t = GameAssembly.GetTypes().FirstOrDefault(x => x.Name == name)
                ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(x => x.Name == name);
            if (t == null) throw new ArgumentException("no type " + name);
            return t;
        }

        /// <summary>
        /// Live objects that are active in the hierarchy.
        /// </summary>
        static IEnumerable<GameObject> Active() => EngineHost.LiveObjects().Where(g => g.activeInHierarchy);

        // What the screen shows: active, not under a disabled Canvas nor in a message window that its animation has closed.
        static IEnumerable<GameObject> Visible() => Active().Where(g =>
        {
            // Walks from the object up through its parents. A disabled Canvas or a MessageWindow
            // that is not open, on the object or on any parent, hides it.
            for (Transform t = g.transform; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() is Canvas c && !c.enabled || t.GetComponent<MessageWindow>() is MessageWindow w && !w.IsOpen) return false;
            return true;
        });

        /// <summary>
        /// The first component of type t on an active object. Behaviours count only while enabled;
        /// other components such as Transform count whenever present.
        /// </summary>
        static Component FirstActive(Type t) =>
            Active().Select(g => g.GetComponent(t)).FirstOrDefault(c => c != null && (!(c is Behaviour b) || b.enabled));

        /// <summary>
        /// target is split at its last dot, so MyDataManager.Save gives the type MyDataManager and
        /// the method Save. The first public method with that name and that many parameters is
        /// chosen; instance methods run on FirstActive(t), and a non-void result is printed.
        /// </summary>
        void Call(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            Type t = FindType(target.Substring(0, dot));
            string name = target.Substring(dot + 1);
            MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length)
                ?? throw new ArgumentException("no method " + target + " with " + args.Length + " arguments");
            object obj = null;
            if (!m.IsStatic)
            {
                obj = FirstActive(t);
                if (obj == null) throw new ArgumentException("no active " + t.Name);
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[args.Length];
            // Each argument is converted to its parameter's type by Convert.
            for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
            object result = m.Invoke(obj, values);
            if (m.ReturnType != typeof(void)) output.WriteLine(target + " = " + Format(result));
        }

        /// <summary>
        /// Strings pass through unchanged and enums parse by name. For bool, only "1", "true" in
        /// any case, or "ON" give true. Everything else goes through ChangeType with the invariant
        /// culture, so "2.5" becomes 2.5 for a float.
        /// </summary>
        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "ON";
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Toggles come first: an active toggle with that name is flipped, even if it sits under a
        /// hidden canvas. Otherwise a visible button is sought by object name, then by the text of
        /// its first Text child, or of its TMP text if it has no Text. The click is refused if the
        /// button is not interactable.
        /// </summary>
        void Click(string name)
        {
            Toggle toggle = Active().Where(g => g.name == name).Select(g => g.GetComponent<Toggle>()).FirstOrDefault(t => t != null);
            if (toggle != null) { toggle.isOn = !toggle.isOn; return; }
            Button button = Visible().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null)
                ?? Visible().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && (b.GetComponentInChildren<Text>()?.text ?? b.GetComponentInChildren<TMPro.TMP_Text>()?.text) == name);
            if (button == null) { output.WriteLine("no active button " + name); return; }
            if (!button.interactable) { output.WriteLine("button " + name + " is not interactable"); return; }
            button.onClick.Invoke();
        }

        void Physics(string a, string b, string message)
        {
            // The first active object with each name is used. If either is missing, nothing is
            // sent and no frame is stepped.
            GameObject ga = Active().FirstOrDefault(g => g.name == a), gb = Active().FirstOrDefault(g => g.name == b);
            if (ga == null || gb == null) { output.WriteLine("no active object " + (ga == null ? a : b)); return; }
            Deliver(ga, gb, message);
            Deliver(gb, ga, message);
            // The message goes to both objects, then one frame is stepped.
            Frames(1);
        }

        /// <summary>
        /// If the other object has no Collider, a BoxCollider is added to it and stays on it.
        /// Collision messages carry a Collision built from that collider, and trigger messages
        /// carry the collider itself.
        /// </summary>
        static void Deliver(GameObject to, GameObject other, string message)
        {
            Collider otherCollider = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
            object arg = message.StartsWith("OnCollision") ? (object)new Collision(otherCollider) : otherCollider;
            EngineHost.SendMessage(to, message, arg);
            Rigidbody body = to.GetComponentInParent<Rigidbody>();
            // The message is also sent to the object holding the nearest Rigidbody above the
            // receiver, unless that object is the receiver itself.
            if (body != null && body.gameObject != to) EngineHost.SendMessage(body.gameObject, message, arg);
        }

        /// <summary>
        /// Builds one object named after the type, with that component, while Building is on.
        /// SceneTable.Place fills in its fields, Building is turned off even if building throws,
        /// and the object is then awakened and one frame stepped.
        /// </summary>
        void Add(string typeName)
        {
            Type t = FindType(typeName);
            GameObject go = null;
            EngineHost.Building = true;
            // go is assigned inside the lambda, so it is set once Build has run the lambda.
            try { SceneKit.Build(() => SceneTable.Place(go = SceneKit.Obj(typeName, t))); }
            finally { EngineHost.Building = false; }
            EngineHost.Awaken(go);
            Frames(1);
        }

        /// <summary>
        /// Prints the loaded scenes, then each visible object that has text or a button. Buttons
        /// appear in brackets and newlines become spaces, for example "[PlayButton]: PLAY".
        /// </summary>
        void Show()
        {
            output.WriteLine("scenes: " + string.Join(", ", EngineHost.LoadedScenes()));
            foreach (GameObject g in Visible())
            {
                string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TMPro.TMP_Text>()?.text;
                bool button = g.GetComponent<Button>() != null;
                if (string.IsNullOrEmpty(text) && !button) continue;
                output.WriteLine("  " + (button ? "[" + g.name + "]" : g.name) + (string.IsNullOrEmpty(text) ? "" : ": " + text.Replace("\n", " ")));
            }
        }

        /// <summary>
        /// path is Type.member.member. For the first member, a static member of that name is read
        /// with no instance; otherwise it is read from FirstActive of the type. Each further member
        /// is read from the previous value, so m_AppController.isReleaseVersion reads the field on
        /// the first active m_AppController.
        /// </summary>
        void Get(string path)
        {
            string[] parts = path.Split('.');
            Type t = FindType(parts[0]);
            object value = null;
            Type current = t;
            for (int i = 1; i < parts.Length; i++)
            {
                object holder = value;
                if (i == 1)
                {
                    MemberInfo sm = current.GetMember(parts[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy).FirstOrDefault();
                    if (sm == null) holder = FirstActive(t) ?? throw new ArgumentException("no active " + t.Name);
                }
                else if (holder == null) throw new ArgumentException(string.Join(".", parts.Take(i)) + " is null");
                value = Member(holder, current, parts[i]);
                current = value?.GetType();
            }
            output.WriteLine(path + " = " + Format(value));
        }

        /// <summary>
        /// Walks from the holder's runtime type, or from type when holder is null, up through its
        /// base types. At each level a field is tried before a property, and private members
        /// declared on base types are found because every level is searched.
        /// </summary>
        static object Member(object holder, Type type, string name)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            for (Type t = holder?.GetType() ?? type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all);
                if (f != null) return f.GetValue(holder);
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null) return p.GetValue(holder);
            }
            throw new ArgumentException("no member " + name + " in " + type.Name);
        }

        /// <summary>
        /// The order of checks matters: a string is caught before the IEnumerable check, and
        /// dictionaries before lists. Numbers use the invariant culture, so 2.5f prints 2.5.
        /// </summary>
        public static string Format(object value)
        {
            // A destroyed Unity object compares equal to null through Unity's == operator, so it
            // also prints null.
            if (value == null || (value is UnityEngine.Object o && o == null)) return "null";
            if (value is string s) return s;
            // Other Unity objects print as the type name followed by the object's name, when it
            // has one.
            if (value is UnityEngine.Object uo) return uo.GetType().Name + (string.IsNullOrEmpty(uo.name) ? "" : " " + uo.name);
            if (value is IDictionary d)
            {
                var items = new List<string>();
                foreach (DictionaryEntry e in d) items.Add(Format(e.Key) + ": " + Format(e.Value));
                return "{" + string.Join(", ", items) + "}";
            }
            if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            if (value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            Type type = value.GetType();
            // A game-assembly class with public instance fields prints as {field: value, ...},
            // formatting each value in turn; types that implement IAppStates are left out.
            if (type.Assembly == GameAssembly && type.IsClass && type.GetFields(BindingFlags.Public | BindingFlags.Instance).Length > 0 && !typeof(IAppStates).IsAssignableFrom(type))
                return "{" + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(x => x.Name + ": " + Format(x.GetValue(value)))) + "}";
            // When ToString gives only the full type name, the short name is printed instead.
            string text = value.ToString();
            return text == value.GetType().FullName ? value.GetType().Name : text;
        }
    }
}
