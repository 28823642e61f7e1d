// Stand-in for Unity's Collision and ContactPoint (UnityEngine): a contact made by the host, read as a head-on hit.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 relativeVelocity { get; private set; }
        public ContactPoint[] contacts { get; private set; }

        public Collision(Collider other)
        {
            collider = other;
            // The point is the other collider's position, not a surface point as in Unity.
            contacts = new[] { new ContactPoint { point = other.transform.position, normal = Vector3.left, otherCollider = other } };
        }

        // The receiver is known at delivery: the ring flies along +x, so a contact pushes back along -x.
        internal void Between(GameObject self)
        {
            Rigidbody mine = self.GetComponentInParent<Rigidbody>(), theirs = collider.attachedRigidbody;
            relativeVelocity = (theirs == null ? Vector3.zero : theirs.velocity) - (mine == null ? Vector3.zero : mine.velocity);
            contacts = new[]
            {
                new ContactPoint { point = collider.transform.position, normal = Vector3.left, otherCollider = collider }
            };
        }
    }
}
