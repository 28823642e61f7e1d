// Stand-in for Unity's Physics and ForceMode (UnityEngine): the world gravity used by Rigidbody integration.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }
}
