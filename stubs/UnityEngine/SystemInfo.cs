// Stand-in for Unity's SystemInfo (UnityEngine): the device's graphics API, an OpenGL ES 3 phone.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string graphicsDeviceVersion => "OpenGL ES 3.0";
    }
}
