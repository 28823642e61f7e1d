// Stand-in for Unity's Button (UnityEngine.UI): a Selectable whose onClick the host invokes on a click.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
