// Stand-in for Unity's ShaderVariantCollection (UnityEngine): WarmUp only marks it warmed up.
namespace UnityEngine
{
    public class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }
        public void WarmUp() => isWarmedUp = true;
    }
}
