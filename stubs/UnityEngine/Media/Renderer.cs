// Stand-in for Unity's Renderer, MeshRenderer and ParticleSystemRenderer (UnityEngine): enabled flag and material as data.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        public Material material { get => _material ??= new Material { name = "Default-Material" }; set => _material = value; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }
}
