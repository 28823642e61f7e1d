// Stand-in for Unity's Material and Shader (UnityEngine): color and named float properties as data; a shader is only a name.
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        // Immutable, so a copy made by Instantiate does not share later changes.
        ImmutableDictionary<string, float> floats = ImmutableDictionary<string, float>.Empty;

        internal Material() { }
        public Material(Shader shader) { }

        public void SetFloat(string name, float value) => floats = floats.SetItem(name, value);
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Shader : Object
    {
        internal Shader() { }
    }
}
