// Stand-in for Unity's Graphics and Gizmos (UnityEngine): drawing calls that draw nothing here.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
