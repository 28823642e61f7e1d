// Stand-in for Unity's Rigidbody (UnityEngine): velocity and forces integrated with gravity in each fixed step (no collision detection).
namespace UnityEngine
{
    /// <summary>
    /// AddForce stores force as acceleration until Integrate applies it with gravity for one step,
    /// clears it and moves the transform by velocity.
    /// </summary>
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        Vector3 force;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            velocity += force * dt;
            force = Vector3.zero;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }
}
