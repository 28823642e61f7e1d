// Stand-in for Unity's rendering namespace (UnityEngine.Rendering): src imports it but uses no member, so one empty enum holds it.
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { }
}
