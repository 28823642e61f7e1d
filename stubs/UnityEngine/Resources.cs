// Stand-in for Unity's Resources (UnityEngine): files of the Resources folder loaded as TextAssets.
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Any matching file, whatever its kind, loads as a TextAsset, unlike Unity.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string full = Path.Combine(Application.resourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(full) };
            return null;
        }
    }
}
