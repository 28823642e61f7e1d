// Stand-in for Unity's Texture, Texture2D, RenderTexture and Sprite (UnityEngine): named image placeholders; no pixels or sizes kept.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { }
        public bool Create() => true;
        public void Release() { }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }
}
