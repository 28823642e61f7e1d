// Stand-in for Unity's Graphic and MaskableGraphic (UnityEngine.UI): base of UI visuals, holding color and material.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material _material;
        public Material material { get => _material ??= new Material { name = "Default UI Material" }; set => _material = value; }
    }

    public abstract class MaskableGraphic : Graphic { }
}
