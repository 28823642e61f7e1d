// Stand-in for Unity's Camera (UnityEngine): size and target texture as data; Camera.main found among live objects.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in EngineHost.LiveObjects())
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam == null) continue;
                    if (cam.enabled && go.activeInHierarchy && go.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }
    }
}
