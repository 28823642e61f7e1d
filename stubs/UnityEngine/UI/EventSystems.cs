// Stand-in for Unity's pointer events (UnityEngine.EventSystems): the click handler interface and its event data.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
