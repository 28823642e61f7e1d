// Stand-in for Unity's Text (UnityEngine.UI): a label's string.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
