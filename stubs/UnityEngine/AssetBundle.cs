// Stand-in for Unity's AssetBundle (UnityEngine): a folder of assets; data from JSON/text files, blank named placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string folder;
        readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            // A bundle is a directory here, not an archive file as it is in Unity.
            if (!Directory.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (loaded.Any(b => b.folder == full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { folder = full, name = Path.GetFileName(full) };
            loaded.Add(bundle);
            return bundle;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToArray();

        public T LoadAsset<T>(string name) where T : Object
        {
            if (assets.TryGetValue((name, typeof(T)), out Object cached)) return (T)cached;
            string file = (folder == null ? new string[0] : Directory.GetFiles(folder)).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                if (file == null) return null;
                asset = ScriptableObject.CreateInstance(typeof(T));
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            }
            else if (typeof(T) == typeof(TextAsset))
            {
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else
            {
                // Art, sound and other types get a new blank object even when no file matches the
                // name, whereas Unity returns null for a name the bundle lacks.
                Type type = typeof(T).IsAbstract ? Concrete(typeof(T)) : typeof(T);
                if (type == null) return null;
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = name;
            assets[(name, typeof(T))] = asset;
            return (T)asset;
        }

        static Type Concrete(Type t) => t.Assembly.GetTypes()
            .Where(x => t.IsAssignableFrom(x) && !x.IsAbstract && x.GetConstructor(Type.EmptyTypes) != null)
            .OrderBy(x => x.Name.StartsWith(t.Name) ? 0 : 1).ThenBy(x => x.Name).FirstOrDefault();

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object asset in assets.Values) asset.destroyedFlag = true;
            assets.Clear();
            loaded.Remove(this);
            destroyedFlag = true;
        }

    }
}
