// Stand-in for Unity's Collider and BoxCollider (UnityEngine): collider data; contacts are delivered by the host.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public sealed class BoxCollider : Collider { }
}
